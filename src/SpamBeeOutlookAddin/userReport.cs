/*
 * Holds one report of a mail and sends it to the report service. ReportMailItem serialises every
 * public field to JSON on the caller's thread and posts it from a pool task. It takes the uid from
 * a successful reply, then hands the status code, uid and mail to the callback on the add-in's
 * Windows Forms synchronization context.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SpamBeeOutlookAddin
{
  public class userReport
  {
    public string UID;
    public DateTime dateTime;
    public bool feedbackRequested;
    public bool privacy;
    public string sender;
    public string subject;
    public string eml;
    public bool spamfolder;
    public string status;

    public userReport()
    {
    }

    public userReport(string UID, DateTime dateTime, bool feedbackRequested, bool privacy, string sender,
      string subject, string eml, bool spamfolder)
    {
      this.UID = UID;
      this.dateTime = dateTime;
      this.feedbackRequested = feedbackRequested;
      this.privacy = privacy;
      this.sender = sender;
      this.subject = subject;
      this.eml = eml;
      this.spamfolder = spamfolder;
      // New reports start as "pending"; the parameterless constructor leaves status null.
      this.status = "pending";
    }

    // posts the report to the service, then calls back on the add-in's UI thread
    internal void ReportMailItem(Action<HttpStatusCode, string, Outlook.MailItem> callback, Outlook.MailItem mailItem)
    {
      var context = AddinModule.CurrentInstance.TheWindowsFormsSynchronizationContext;
      // Serialised before the task starts, so field changes made after the call are not sent.
      string payload = JsonConvert.SerializeObject(this);
      Task.Run(async () =>
      {
        HttpStatusCode result;
        try
        {
          using (HttpClient httpClient = new HttpClient())
          {
            httpClient.Timeout = TimeSpan.FromMinutes(2);
            HttpResponseMessage response = await httpClient.PostAsync(Properties.Resources.UrlReport,
              new StringContent(payload, Encoding.UTF8, "application/json"));
            result = response.StatusCode;
            // Only 200 and 202 are read for a uid; any other code leaves UID at its earlier value.
            if (result == HttpStatusCode.Accepted || result == HttpStatusCode.OK)
              UID = (string)JObject.Parse(await response.Content.ReadAsStringAsync())["uid"];
          }
        }
        catch (Exception ex)
        {
          AddinModule.DebugWriteLine("ReportMailItem - Exception:" + ex.Message + " " + ex.StackTrace);
          // Any failure, including a timeout after two minutes, reaches the callback as 503.
          result = HttpStatusCode.ServiceUnavailable;
        }

        AddinModule.DebugWriteLine("ReportMailItem - result:" + result.ToString() + " UID:" + UID);
        context.Post(state => callback(result, UID, mailItem), null);
      });
    }
  }
}
