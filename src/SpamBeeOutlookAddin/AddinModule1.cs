/*
 * Outlook add-in module that reports selected or open mail to a remote service and flags received
 * mail with suspicious links. homeRibbonReportButton_click gathers mail items, turns each into
 * anonymized text via getMessageBody and anonymizeEML, drives task-pane forms through
 * showRegionByName, sends each userReport, then marks items read, may move them to junk and
 * records them in reportsDB. Explorer and inspector events route one received mail into
 * checkEmailForPhishing, which collects URLs, checks them through StopPhishing and toggles the
 * alert region at index 2 of regionsFormsManager. Startup captures the UI synchronization context,
 * starts StopPhishing, opens reportsDB and checks for a newer release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using AddinExpress.MSO;
using AddinExpress.OL;
using HtmlAgilityPack;
using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using SocketIOClient;
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Data;


namespace SpamBeeOutlookAddin
{
  public partial class AddinModule
  {
    private static int requestCounter = 0;
    /// <summary>
    /// Count of report status updates since the tray icon was last clicked; showNotification draws
    /// it on the icon and each notifyIcon1 click handler resets it to zero.
    /// </summary>
    private static int notificationCounter = 0;
    /// <summary>
    /// Set to true only by the Outlook Quit handler, after the reports database has been closed.
    /// </summary>
    internal static bool shutingdown = false;
    /// <summary>
    /// Optional log writer closed at Quit; the null-conditional close lets Quit run when no log was
    /// ever opened.
    /// </summary>
    internal static StreamWriter logFile = null;
    internal static string logFileName;
    /// <summary>
    /// Shared report store created in AddinStartupComplete and set back to null at shutdown and at
    /// Quit, so code that can run outside those bounds, such as the report update callback, has to
    /// allow for null.
    /// </summary>
    internal static userReportsDB reportsDB;
    /// <summary>
    /// Single open instance of the reports window; reportsFormClosed clears it so the next click
    /// builds a fresh form instead of showing a closed one.
    /// </summary>
    internal static ReportsForm reportsForm;
    /// <summary>
    /// Download address read from the version feed by checkLatestVersion; openNewVersionDialog does
    /// nothing while it is null.
    /// </summary>
    internal static string newVersionUrl = null;
    public static System.Windows.Forms.Timer timerOnUpdate;
    /// <summary>
    /// Visual styles are enabled before InitializeComponent creates the designer components, so the
    /// controls created afterwards use themed rendering.
    /// </summary>
    public AddinModule()
    {
      System.Windows.Forms.Application.EnableVisualStyles();
      InitializeComponent();
    }

    /// <summary>
    /// Set once in AddinStartupComplete; report update events from StopPhishing are posted through
    /// it so their handler runs on the thread that owned the add-in at startup.
    /// </summary>
    public SynchronizationContext TheWindowsFormsSynchronizationContext { get; private set; }

    /// <summary>
    /// Yields null when the running Add-in Express module is not this class, so static callers such
    /// as DebugWriteLine and showNotification depend on their own catch blocks when no instance is
    /// available.
    /// </summary>
    public static AddinModule CurrentInstance
    {
      get { return AddinExpress.MSO.ADXAddinModule.CurrentInstance as SpamBeeOutlookAddin.AddinModule; }
    }

    /// <summary>
    /// Typed view of the Add-in Express host application; null if the host is not Outlook.
    /// </summary>
    public Outlook._Application OutlookApp
    {
      get { return HostApplication as Outlook._Application; }
    }

    #region debug

    /// <summary>
    /// Calls without error set to true return at once, so only error-flagged messages leave the
    /// process. The text is round-tripped through ASCII, which turns each non-ASCII character into
    /// '?', and posted through postError with empty exception and stack fields; any failure,
    /// including a null CurrentInstance, only writes a console line.
    /// </summary>
    public static void DebugWriteLine(string line, Boolean error = false)
    {
      if (!error) return;
      try
      {
        var message = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(line));
        CurrentInstance.postError(message, "", "");
      }
      catch (EncoderFallbackException ex)
      {
        Console.WriteLine("Cannot send exception report " + ex.Message);
      }
      catch
      {
        Console.WriteLine("Cannot send exception report");
      }
    }

    #endregion

    #region AddinInitialize_EventHandler

    /// <summary>
    /// Installs three process-wide exception hooks and upgrades user settings; each hook only
    /// reports exceptions through DebugWriteLine and none of them rethrows.
    /// </summary>
    private void AddinModule_AddinInitialize(object sender, EventArgs e)
    {
      System.Windows.Forms.Application.EnableVisualStyles();
      TaskScheduler.UnobservedTaskException += (exsender, eventArgs) =>
      {
        try
        {
          // Marking the exception observed before handling it keeps the runtime's unobserved-task
          // policy from escalating it, and Handle returning true for each inner exception means
          // nothing is rethrown.
          eventArgs.SetObserved();
          eventArgs.Exception.Handle((ex) =>
          {
            DebugWriteLine(
              "UnobservedTaskException type: " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace,
              true);
            // The type is matched by its full name as a string, so a Socket.IO connection failure
            // in any background task makes the push proxy reconnect, called with its argument set
            // to true.
            if (ex.GetType().ToString() == "SocketIOClient.ConnectionException")
            {
              StopPhishing.stopPhishing.connectToPushProxy(true);
            }
            return true;
          });
        }
        catch
        {
        }
      };
      AppDomain.CurrentDomain.UnhandledException += (o, u) =>
      {
        // If ExceptionObject is not an AggregateException the cast throws and the catch logs the
        // whole event object instead, so an unhandled exception is reported in one of the two
        // forms.
        try
        {
          ((AggregateException)u.ExceptionObject).Handle((ex) =>
          {
            DebugWriteLine(
              "UnhandledException type: " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace, true);
            return true;
          });
        }
        catch
        {
          DebugWriteLine("ThreadException type: " + u.ToString() + " " + u.ExceptionObject.ToString(), true);
        }
      };
      // Same two-level reporting for exceptions escaping Windows Forms message loops: inner
      // exceptions of an AggregateException one by one, anything else as a single message.
      System.Windows.Forms.Application.ThreadException += (exsender, eventArgs) =>
      {
        try
        {
          ((AggregateException)eventArgs.Exception).Handle((ex) =>
          {
            DebugWriteLine("ThreadException type: " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace,
              true);
            return true;
          });
        }
        catch
        {
          DebugWriteLine("ThreadException type: " + eventArgs.ToString() + " " + eventArgs.Exception.ToString(), true);
        }
      };
      // The upgrade runs only while UpgradeRequired is false; setting it to true afterwards marks
      // the upgrade as done for the rest of the session.
      if (!SpamBeeOutlookAddin.Settings.Default.UpgradeRequired)
      {
        AddinModule.DebugWriteLine("AddinModule_AddinInitialize - will upgrade settings", false);
        SpamBeeOutlookAddin.Settings.Default.Upgrade();
        SpamBeeOutlookAddin.Settings.Default.UpgradeRequired = true;
      }
    }
    #endregion

    /// <summary>
    /// Takes milliseconds since the Unix epoch, not seconds: 1500 becomes one and a half seconds
    /// after the epoch in UTC, and the result is then converted to local time.
    /// </summary>
    internal static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
      DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
      dtDateTime = dtDateTime.AddSeconds(unixTimeStamp / 1000).ToLocalTime();
      return dtDateTime;
    }

    /// <summary>
    /// Returns milliseconds, truncated toward zero; the epoch here has unspecified kind and
    /// dateTime is not converted first, so a local time yields a count measured from local midnight
    /// of the epoch. An input 1.2345 seconds past the epoch gives 1234.
    /// </summary>
    internal static double DateTimeToUnixTimeStamp(DateTime dateTime)
    {
      return Math.Truncate(dateTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds * 1000);
    }

    /// <summary>
    /// Puts every region item into a state where nothing shows: default state Hidden, no inspector
    /// or explorer item types and each existing form instance hidden. Code that shows a region
    /// afterwards has to restore item types first, as showRegionByName and the phishing ribbon
    /// methods do.
    /// </summary>
    internal void hideAllRegions()
    {
      try
      {
        DebugWriteLine("hideAllRegions - in");
        // A missing manager or an empty collection makes this a no-op.
        if (regionsFormsManager == null || regionsFormsManager.Items.Count < 1) return;
        for (int i = 0; i < regionsFormsManager.Items.Count; i++)
        {
          regionsFormsManager.Items[i].DefaultRegionState = ADXRegionState.Hidden;
          ADXOlFormsCollectionItem formsItem = regionsFormsManager.Items[i];
          formsItem.InspectorItemTypes = ADXOlInspectorItemTypes.NULL;
          formsItem.ExplorerItemTypes = ADXOlExplorerItemTypes.NULL;
          for (int j = 0; j < formsItem.FormInstanceCount; j++)
            formsItem.FormInstances(j).Hide();
        }
      }
      catch (Exception ex)
      {
        DebugWriteLine("hideAllRegions - Exception:" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    internal void hidePhishingRibbon(object window)
    {
      try
      {
        // Index 2 is the third item the designer adds, the phishing alert region; this depends on
        // that order in regionsFormsManager.Items.
        ADXOlFormsCollectionItem phishingRibbon = regionsFormsManager.Items[2];
        // Item types for the window's kind are restored, because hideAllRegions may have cleared
        // them, before the form for the current item is hidden.
        if (window is Outlook.Explorer)
          phishingRibbon.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
        else
          phishingRibbon.InspectorItemTypes = ADXOlInspectorItemTypes.olMail;
        phishingRibbon.GetCurrentForm()?.Hide();
      }
      catch (Exception ex)
      {
        DebugWriteLine("hidePhishingRibbon - Exception:" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    /// <summary>
    /// Shows the phishing alert region on the given explorer or inspector: it re-enables the item
    /// for mail of that window kind, forbids the minimized state, applies the item to the window
    /// and brings the current form to the Normal state.
    /// </summary>
    internal void showPhishingRibbon(object window)
    {
      try
      {
        ADXOlFormsCollectionItem phishingRibbon = regionsFormsManager.Items[2];
        if (window is Outlook.Explorer)
          phishingRibbon.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
        else
          phishingRibbon.InspectorItemTypes = ADXOlInspectorItemTypes.olMail;
        phishingRibbon.DefaultRegionState = ADXRegionState.Normal;
        phishingRibbon.Enabled = true;
        phishingRibbon.IsMinimizedStateAllowed = false;
        phishingRibbon.DefaultRegionState = ADXRegionState.Normal;
        // ApplyTo attaches the region to this window; GetCurrentForm is read only afterwards and
        // may still return null, in which case nothing more happens.
        phishingRibbon.ApplyTo(window);
        if (phishingRibbon.GetCurrentForm() != null)
        {
          phishingRibbon.GetCurrentForm().RegionState = ADXRegionState.Normal;
          phishingRibbon.GetCurrentForm().Show();
        }
      }
      catch (Exception ex)
      {
        DebugWriteLine("showPhishingRibbon - Exception:" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    /// <summary>
    /// Shows the form named by regionName in a region of the given Outlook window and passes the
    /// shown form, or null, to callback. The callback runs from the finally block, so it also runs
    /// after the early returns and exceptions inside the try, but not when ActiveWindow is neither
    /// an inspector nor an explorer.
    /// </summary>
    internal void showRegionByName(string regionName, bool visible, bool exclusive, object ActiveWindow,
      Action<ADXOlForm> callback = null)
    {
      DebugWriteLine("showRegionByName - " + regionName + " visible " + visible.ToString(), false);
      ADXOlForm targetForm = null;
      bool showAsExplorer;
      bool showAsInspector;
      // The window kind decides which item-type property is set later; any other window object
      // ends the call without running the callback.
      if (ActiveWindow is Outlook.Inspector)
      {
        showAsExplorer = false;
        showAsInspector = true;
      }
      else if (ActiveWindow is Outlook.Explorer)
      {
        showAsExplorer = true;
        showAsInspector = false;
      }
      else
        return;
      try
      {
        if (regionsFormsManager == null || regionsFormsManager.Items.Count < 1) return;
        // An empty name would leave FormClassName ending with a dot, so it is refused.
        if (regionName.Length == 0) return;
        if (exclusive)
        {
          /**
           *    Exclusive : we take the first ADXOlFormsCollectionItem of regionsFormsManager.Items and show it, 
           *      hidding any others ADXOlFormsCollectionItem object 
           **/
          regionsFormsManager.Items[0].FormClassName = AddinName + "." + regionName;
          // FormClassName is AddinName, a dot and regionName, so regionName must be the class name
          // of a form in the namespace that AddinName matches; the item types are set again
          // because hideAllRegions may have set them to NULL.
          regionsFormsManager.Items[0].Enabled = true;
          regionsFormsManager.Items[0].InspectorItemTypes = ADXOlInspectorItemTypes.olMail;
          regionsFormsManager.Items[0].ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;

          // ApplyTo makes the item create or attach its form in this window before GetForm reads
          // it back.
          regionsFormsManager.Items[0].ApplyTo(ActiveWindow);
          var frm = regionsFormsManager.Items[0].GetForm(ActiveWindow);
          try
          {
            if (frm != null)
            {
              frm.RegionState = ADXRegionState.Normal;
              frm.Visible = true;
              frm.Show();
              frm.Activate();
              targetForm = frm;
            }
            else
              DebugWriteLine("showRegionByName - frm is null");
          }
          catch (Exception exFormSelection)
          {
            DebugWriteLine("showRegionByName - Exception " + exFormSelection.Message + "  - stack :" +
                           exFormSelection.StackTrace);
          }

          // Every other item's current form is hidden, which includes the detail region at index 1
          // and the phishing alert at index 2.
          if (regionsFormsManager.Items.Count > 1)
            for (int i = 1; i < regionsFormsManager.Items.Count; i++)
            {
              var tempForm = regionsFormsManager.Items[i].GetCurrentForm();
              if (tempForm != null)
              {
                if (tempForm != frm)
                  tempForm.Hide();
              }
            }
        }
        else
        {
          // only display last ADXOlFormsCollectionItem, hides if exists, creates otherwise
          if (regionsFormsManager.Items.Count < 3)
          {
            // Taken only while fewer than three items exist; with the three designer items present
            // the else branch reuses index 1 instead. The new item copies the layout settings of
            // item 0 and then restricts itself to the kind of the current window.
            ADXOlFormsCollectionItem newItem = new ADXOlFormsCollectionItem(GetContainer());
            newItem.AlwaysShowHeader = true;
            newItem.CloseButton = true;
            newItem.Enabled = true;
            newItem.DefaultRegionState = ADXRegionState.Normal;

            newItem.Cached = regionsFormsManager.Items[0].Cached;
            newItem.ExplorerLayout = regionsFormsManager.Items[0].ExplorerLayout;
            newItem.ExplorerAllowedDropRegions = regionsFormsManager.Items[0].ExplorerAllowedDropRegions;
            newItem.ExplorerItemTypes = regionsFormsManager.Items[0].ExplorerItemTypes;
            newItem.FormClassName = AddinName + "." + regionName;
            newItem.IsDragDropAllowed = regionsFormsManager.Items[0].IsDragDropAllowed;
            newItem.IsHiddenStateAllowed = regionsFormsManager.Items[0].IsHiddenStateAllowed;
            newItem.IsMinimizedStateAllowed = regionsFormsManager.Items[0].IsMinimizedStateAllowed;
            newItem.IsNormalStateAllowed = regionsFormsManager.Items[0].IsNormalStateAllowed;
            newItem.RegionBorder = regionsFormsManager.Items[0].RegionBorder;
            newItem.Splitter = regionsFormsManager.Items[0].Splitter;
            newItem.SplitterSize = regionsFormsManager.Items[0].SplitterSize;
            newItem.UseOfficeThemeForBackground = regionsFormsManager.Items[0].UseOfficeThemeForBackground;
            newItem.InspectorAllowedDropRegions = regionsFormsManager.Items[0].InspectorAllowedDropRegions;
            newItem.InspectorItemTypes = regionsFormsManager.Items[0].InspectorItemTypes;
            newItem.InspectorLayout = regionsFormsManager.Items[0].InspectorLayout;
            newItem.InspectorMode = regionsFormsManager.Items[0].InspectorMode;
            
            // display only on one type of window
            if (showAsExplorer)
              newItem.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
            else
              newItem.InspectorItemTypes = ADXOlInspectorItemTypes.olMail;
            regionsFormsManager.Items.Add(newItem);
            regionsFormsManager.Items[1].ApplyTo(ActiveWindow);
            // The last entry of the item's form instances is the form handed to the callback.
            targetForm = regionsFormsManager.Items[1].FormInstances(regionsFormsManager.Items[1].FormInstanceCount - 1);
          }
          else
          {
            // reusing the second form
            ADXOlFormsCollectionItem reusedItem = regionsFormsManager.Items[1];
            // The Normal default state and Enabled flag undo what hideAllRegions set, and the
            // remaining settings are copied from item 0 on every call.
            reusedItem.AlwaysShowHeader = true;
            reusedItem.CloseButton = true;
            reusedItem.Enabled = true;
            reusedItem.DefaultRegionState = ADXRegionState.Normal;

            reusedItem.Cached = regionsFormsManager.Items[0].Cached;
            reusedItem.ExplorerAllowedDropRegions = regionsFormsManager.Items[0].ExplorerAllowedDropRegions;
            reusedItem.ExplorerItemTypes = regionsFormsManager.Items[0].ExplorerItemTypes;
            reusedItem.IsDragDropAllowed = regionsFormsManager.Items[0].IsDragDropAllowed;
            reusedItem.IsHiddenStateAllowed = regionsFormsManager.Items[0].IsHiddenStateAllowed;
            reusedItem.IsMinimizedStateAllowed = regionsFormsManager.Items[0].IsMinimizedStateAllowed;
            reusedItem.IsNormalStateAllowed = regionsFormsManager.Items[0].IsNormalStateAllowed;
            reusedItem.RegionBorder = regionsFormsManager.Items[0].RegionBorder;
            reusedItem.Splitter = regionsFormsManager.Items[0].Splitter;
            reusedItem.SplitterSize = regionsFormsManager.Items[0].SplitterSize;
            reusedItem.UseOfficeThemeForBackground = regionsFormsManager.Items[0].UseOfficeThemeForBackground;
            reusedItem.InspectorAllowedDropRegions = regionsFormsManager.Items[0].InspectorAllowedDropRegions;
            reusedItem.InspectorItemTypes = regionsFormsManager.Items[0].InspectorItemTypes;
            reusedItem.InspectorLayout = regionsFormsManager.Items[0].InspectorLayout;
            reusedItem.InspectorMode = regionsFormsManager.Items[0].InspectorMode;
            reusedItem.FormClassName = AddinName + "." + regionName;
            reusedItem.ExplorerLayout = regionsFormsManager.Items[0].ExplorerLayout;

            if (showAsExplorer)
              reusedItem.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
            else
              reusedItem.InspectorItemTypes = ADXOlInspectorItemTypes.olMail;
            reusedItem.ApplyTo(ActiveWindow);
            // DoEvents lets queued window messages, including other Outlook events, run before the
            // instance list is read.
            Application.DoEvents();
            targetForm = reusedItem.FormInstances(reusedItem.FormInstanceCount - 1);
          }
        }
      }
      catch (Exception ex2)
      {
        DebugWriteLine("showRegionByName - Exception :" + ex2.Message + " " + ex2.StackTrace, true);
      }
      finally
      {
        // Exceptions thrown by the callback are swallowed so they do not escape into the calling
        // event handler.
        try
        {
          if (callback != null)
            callback(targetForm);
        }
        catch
        {
        }

        ;
        ActiveWindow = null;
      }
    }

    /// <summary>
    /// Shortens a message for on-screen display to the first 7000 characters, a marker line and a
    /// tail. Examples: 5000 characters come back unchanged; 9000 give the first 7000 plus the
    /// marker; 12000 exceed 10500 and add the last 3500; 20000 exceed 14000 and add the last 7000.
    /// Null yields an empty string.
    /// </summary>
    internal static string cutEML(string eml)
    {
      string res = null;
      if (eml == null) return "";
      try
      {
        int N = 7000;
        // Lengths up to 7000, exactly 7000 included, return the input itself.
        if (N > eml.Length) return eml;
        res = eml.Substring(0, N);
        if (eml.Length > N)
          res += "\r\n[...]\r\n";
        // Both thresholds keep the tail from overlapping the head: above 14000 the last 7000 start
        // after index 7000, and above 10500 the last 3500 do too.
        if (eml.Length > 2 * N)
          res += eml.Substring(eml.Length - N, N);
        else if (eml.Length > 1.5 * N)
          res += eml.Substring(eml.Length - N / 2, N / 2);
        return res;
      }
      catch (Exception exception)
      {
        DebugWriteLine("cutEML - Exception:" + exception.Message + " " + exception.StackTrace, true);
        // On failure the head already built is returned, otherwise an empty string.
        if (res != null && res.Length > 0) return res;
        return "";
      }
    }

    /// <summary>
    /// Replaces the mailbox's own address and names and every recipient's address and name words in
    /// the message text with fixed placeholders, returning the text with as many replacements as
    /// were made before any exception. Matching is ordinal and case-sensitive.
    /// </summary>
    internal string anonymizeEML(string eml, Outlook.Recipients recipients, Outlook.Account account)
    {
      try
      {
        HashSet<string> Names = new HashSet<string>();
        HashSet<string> Addresses = new HashSet<string>();
        if (account != null)
        {
          if (account.SmtpAddress != null) Addresses.Add(account.SmtpAddress);
          if (account.UserName != null) Names.Add(account.UserName);
          // The display name is added only when it differs from the user name; CompareTo with a
          // null user name returns a positive value, so it is added in that case too.
          if (account.DisplayName != null && account.DisplayName.CompareTo(account.UserName) != 0)
            Names.Add(account.DisplayName);
        }

        foreach (Outlook.Recipient recipient in recipients)
        {
          if (recipient != null)
          {
            // Names are split on spaces so each word is replaced on its own; a recipient with a
            // first and last name has both words replaced wherever they appear in the text, body
            // included.
            if (recipient.Name != null)
              foreach (string s in recipient.Name.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries))
                Names.Add(s);
            if (recipient.Address != null) Addresses.Add(recipient.Address);
          }
        }

        // Addresses are replaced before names, so a name word that also occurs inside an address
        // cannot alter the address before it is masked whole.
        foreach (string s in Addresses)
          eml = eml.Replace(s, "UNDISCLOSEDFORPRIVACY@UNDISCLOSEDFORPRIVACY.TLD");
        // A name identical to an address is skipped, since that text was already replaced above.
        foreach (string s in Names)
          if (!Addresses.Contains(s)) eml = eml.Replace(s, "UNDISCLOSEDFORPRIVACY");
      }
      catch (Exception exception)
      {
        DebugWriteLine("anonymizeEML - Exception:" + exception.Message + " " + exception.StackTrace, true);
      }

      return eml;
    }

    /// <summary>
    /// Shows the sending view exclusively, then asks newReport to send itself; the result callback
    /// switches the region to the sent or failed view. Only on HTTP 200 or 202 is the report stored
    /// in reportsDB and callback given true; other statuses show the failed view with the status
    /// name, post an error and give false. A null callback is allowed.
    /// </summary>
    internal void sendReport(userReport newReport, object window, Microsoft.Office.Interop.Outlook.MailItem mailItem,
      Action<bool> callback)
    {
      try
      {
        DebugWriteLine("sendReport - Thread ID:" + Thread.CurrentThread.ManagedThreadId.ToString());
        showRegionByName("sendingSingleReportView", true, true, window);
        newReport.ReportMailItem((reportResult, UID, item) =>
        {
          if (reportResult == HttpStatusCode.Accepted || reportResult == HttpStatusCode.OK)
          {
            showRegionByName("singleReportSentView", true, true, window);
            reportsDB.AddReport(newReport);
            DebugWriteLine("sendReport - report Added", false);
            if (callback != null)
              callback(true);
            else
              item = null;
          }
          else
          {
            DebugWriteLine("sendReport - report not ok - mark item read", false);
            showRegionByName("singleReportFailedView", true, true, window,
              (frmDisplayed) =>
              {
                singleReportFailedView frm = frmDisplayed as singleReportFailedView;
                if (frm != null)
                {
                  frm.updateError(reportResult.ToString());
                  postError("sendReport - report not ok:" + reportResult.ToString(), "", "");
                }
              });
            if (callback != null) callback(false);
          }
        }, mailItem);
      }
      catch (Exception ex)
      {
        DebugWriteLine("sendReport - Exception:" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    internal void reportFalsePositive(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
    {
      try
      {
        StopPhishing.stopPhishing.FalsePositive();
      }
      catch (Exception ex)
      {
        DebugWriteLine("reportFalsePositive - Exception:" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    /// <summary>
    /// Handles each report button: without an internet connection it shows a message and stops;
    /// otherwise it collects mail items from the explorer selection or the inspector's item and
    /// runs the single or multiple report flow. Calls without a ribbon control, such as the
    /// context-menu path, use Outlook's active window instead.
    /// </summary>
    internal void homeRibbonReportButton_click(object sender, AddinExpress.MSO.IRibbonControl control,
      bool pressed)
    {
      DebugWriteLine("homeRibbonReportButton_click");

      if (!InternetConnection.IsConnectedToInternet())
      {
        System.Windows.Forms.MessageBox.Show(SpamBeeOutlookAddin.Properties.Resources.notConnectedMessage,
          SpamBeeOutlookAddin.Properties.Resources.notConnectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        DebugWriteLine("homeRibbonReportButton_click - Not connected", false);
        return;
      }

      object currentWindow = null;
      List<Outlook.MailItem> emailsToBeReported = null;
      Outlook.MailItem item = null;
      Outlook.MAPIFolder currentItemFolder = null;

      try
      {
        DebugWriteLine("homeRibbonReportButton_click - get explorer");
        if (control != null)
          currentWindow = control.Context;
        else
          currentWindow = OutlookApp.ActiveWindow();
        try
        {
          // Only explorers and inspectors hold mail items to report; any other window ends the
          // click.
          if (!(currentWindow is Outlook.Explorer) && !(currentWindow is Outlook.Inspector))
          {
            DebugWriteLine("homeRibbonReportButton_click - window is neither an Explorer or Inspector");
            currentWindow = null;
            return;
          }

          emailsToBeReported = new List<Outlook.MailItem>();

          if (currentWindow is Outlook.Explorer)
          {
            DebugWriteLine("homeRibbonReportButton_click - get selection");
            Outlook.Selection selection = (currentWindow as Outlook.Explorer).Selection;
            // An empty selection ends the click with nothing shown.
            if (selection == null || selection.Count == 0) return;
            // Outlook selections are indexed from 1; items that are not mail, such as meetings,
            // are skipped without notice.
            for (int i = 1; i <= selection.Count; i++)
            {
              item = selection[i] as Outlook.MailItem;
              if (item != null) emailsToBeReported.Add(item);
              item = null;
            }

            // The explorer's current folder is kept for the later move to junk, whose target is
            // taken from this folder's store.
            currentItemFolder = (currentWindow as Outlook.Explorer).CurrentFolder;
            selection = null;
          }
          else
          {
            // inspector
            emailsToBeReported.Add((currentWindow as Outlook.Inspector).CurrentItem as Outlook.MailItem);
            // If the inspector holds something other than a mail item, the null entry makes this
            // Parent access throw; the catch then clears the list and nothing is reported.
            currentItemFolder = emailsToBeReported[0].Parent as Outlook.MAPIFolder;
          }
        }
        catch (Exception ex)
        {
          emailsToBeReported = null;
          DebugWriteLine("homeRibbonReportButton_click - no selection - Exception :" + ex.Message + " trace:" +
                         ex.StackTrace, true);
        }

        if (emailsToBeReported != null)
        {
          // Exactly one item takes the single report form, more than one the multiple form, and
          // zero does nothing more.
          if (emailsToBeReported.Count == 1)
          {
            // Builds the single report: it reads and anonymizes the full message text and checks
            // whether the item already sits in a junk folder before showing the form, so all three
            // values are fixed before the report button is clicked.
            void displayReportForm()
            {
              item = emailsToBeReported[0];
              DebugWriteLine("homeRibbonReportButton_click - got selection",false);
              Outlook.Folder itemParent = (Outlook.Folder)item.Parent;
              Application.DoEvents();
              string msgBody = getMessageBody(item);
              msgBody = anonymizeEML(msgBody, item.Recipients, item.SendUsingAccount);
              DebugWriteLine("HomeRibbon_SignalClick - got msgBody",false);
              // inJunkFolder later decides whether the item is moved; currentFolderJunk returns
              // true when it cannot tell, so an error here prevents the move.
              bool inJunkFolder = currentFolderJunk(item, itemParent);
              Application.DoEvents();

              showRegionByName("reportEmailView", true, true, currentWindow, (frmCreated) =>
              {
                var frm = (reportEmailView) frmCreated;
                if (frm != null)
                {
                  // fix Outlook 2007 display issue ribbon label
                  frm.fromLabel.UseCompatibleTextRendering = false;
                  frm.subjectLabel.UseCompatibleTextRendering = false;

                  if (item.Sender != null && item.Sender.Name != null && item.Sender.Name.Length > 0)
                    frm.fromLabel.Text = item.Sender.Name +
                                         (item.Sender.Address?.Length > 0 ? " <" + item.Sender.Address + ">" : "");
                  else
                    frm.fromLabel.Text = item.SenderEmailAddress ?? item.SenderName ?? item.ReplyRecipientNames ?? "";
                  frm.subjectLabel.Text = item.Subject;
                  // The two checkboxes start from the saved settings; the values actually sent are
                  // read from the checkboxes at click time.
                  frm.feedbackRequested.Checked = SpamBeeOutlookAddin.Settings.Default.feedbackRequested;
                  frm.privacy.Checked = SpamBeeOutlookAddin.Settings.Default.privacy;
                  EventHandler clickOnViewEMLHandler = null;
                  clickOnViewEMLHandler = (target, ev) =>
                  {
                    // The detail view is shown non-exclusively, so the report form stays visible
                    // while the text appears in the region at index 1 of the manager.
                    showRegionByName("singleEMLView", true, false, currentWindow, (formDisplayed) =>
                    {
                      singleEMLView frmDisplayed = formDisplayed as singleEMLView;
                      // The text shown is the cut version; the full anonymized text is what gets
                      // sent.
                      frmDisplayed.singleEMLContent.Text = cutEML(msgBody);
                      frmDisplayed.Activate();
                      clickOnViewEMLHandler = null;
                    });
                  };
                  // The form keeps the previously attached handler so it can be removed before the
                  // new one is added; without that, a form that stays open across clicks would
                  // also run handlers for earlier mails.
                  frm.viewEML.Click -= frm.previousViewDetailsHandler;
                  frm.viewEML.Click += clickOnViewEMLHandler;
                  frm.previousViewDetailsHandler = clickOnViewEMLHandler;
                  EventHandler clickOnReportHandler = null;
                  // The report handler detaches itself and the view handler first, so a second
                  // click on the same form does not send the mail again.
                  clickOnReportHandler = (targer, ev) =>
                  {
                    frm.viewEML.Click -= clickOnViewEMLHandler;
                    frm.reportButton.Click -= clickOnReportHandler;
                    clickOnViewEMLHandler = null;
                    clickOnReportHandler = null;
                    var feedbackRequested = frm.feedbackRequested.Checked;
                    var privacy = frm.privacy.Checked;
                    // The sender text is taken from the form label as displayed, while the subject
                    // comes from the item.
                    userReport newReport = new userReport(
                      null, // UID
                      DateTime.Now,
                      feedbackRequested,
                      privacy,
                      frm.fromLabel.Text,
                      item.Subject,
                      msgBody,
                      inJunkFolder);
                    sendReport(
                      newReport,
                      currentWindow,
                      item,
                      (reportResult) =>
                      {
                        // Only after the server accepted the report is the item marked read; it is
                        // moved to junk only when it was not already in a junk folder and the
                        // MoveReportsToJunk setting is on. Failures here are logged without the
                        // error flag, so they are not posted.
                        if (reportResult)
                        {
                          if (!inJunkFolder)
                          {
                            try
                            {
                              markRead(item);
                              DebugWriteLine("homeRibbonReportButton_click - report  ok - move item to junk");
                              if (SpamBeeOutlookAddin.Settings.Default.MoveReportsToJunk)
                                moveToJunkMails(item, currentItemFolder);
                            }
                            catch
                            {
                              DebugWriteLine(
                                "homeRibbonReportButton_click - Exception in markRead or MoveReportsToJunk");
                            }
                          }
                          else
                          {
                            try
                            {
                              markRead(item);
                            }
                            catch
                            {
                              DebugWriteLine("homeRibbonReportButton_click - Exception in markRead");
                            }
                          }

                          item = null;
                        }
                      });
                  };

                  frm.reportButton.Click -= frm.previousReportButtonHandler;
                  frm.reportButton.Click += clickOnReportHandler;
                  frm.previousReportButtonHandler = clickOnReportHandler;
                  // With one-click reporting the handler runs at once with a null event argument,
                  // and the sending view then replaces the report form.
                  if (SpamBeeOutlookAddin.Settings.Default.OneClickReport)
                    clickOnReportHandler(this, null);
                }
              });
            }; 
            displayReportForm();            
          }
          else if (emailsToBeReported.Count > 1)
          {
            DebugWriteLine("homeRibbonReportButton_click - got multiple selection",false);
            // reports and items stay index-aligned because both are appended together only after
            // every read for an item has succeeded; a failing item is logged and left out of both.
            List<userReport> reports = new List<userReport>();
            List<object> items = new List<object>();
            for (int i = 0; i < emailsToBeReported.Count; i++)
              try
              {
                item = emailsToBeReported[i];
                Outlook.Folder itemParent = (Outlook.Folder) item.Parent;
                Application.DoEvents();
                string msgBody = getMessageBody(item);
                msgBody = anonymizeEML(msgBody, item.Recipients, item.SendUsingAccount);
                DebugWriteLine("homeRibbonReportButton_click - got msgBody " + i.ToString(),false);
                Application.DoEvents();
                bool inJunkFolder = currentFolderJunk(item, itemParent);
                Application.DoEvents();
                // Multiple reports are built field by field with status "pending"; privacy and
                // feedback flags are filled in only when the user clicks report.
                userReport newReport = new userReport();
                newReport.eml = msgBody;
                newReport.subject = item.Subject;
                newReport.dateTime = DateTime.Now;
                newReport.status = "pending";
                if (item.Sender != null && item.Sender.Name != null && item.Sender.Name.Length > 0)
                  newReport.sender = item.Sender.Name +
                                     (item.Sender.Address?.Length > 0 ? " <" + item.Sender.Address + ">" : "");
                else
                  newReport.sender = item.SenderEmailAddress ?? item.SenderName ?? item.ReplyRecipientNames ?? "";
                newReport.spamfolder = inJunkFolder;
                reports.Add(newReport);
                items.Add(item);
              }
              catch (Exception ex)
              {
                DebugWriteLine("homeRibbonReportButton_click - exception " + ex.Message + " " + ex.StackTrace,
                  false);
              }
            DebugWriteLine("homeRibbonReportButton_click - got data for multiple reports - number:" + reports.Count.ToString(),false);

            showRegionByName("reportMultipleEmailsView", true, true, currentWindow, (frmCreated) =>
            {
              reportMultipleEmailsView frm = (reportMultipleEmailsView) frmCreated;
              if (frm != null)
              {
                // The placeholder in the label is replaced with the number of mails read
                // successfully, which can be less than the selection.
                frm.numbering.Text = frm.numbering.Text.Replace("__SELECTEDEMAILS__", items.Count.ToString());
                frm.privacy.Checked = Settings.Default.privacy;
                frm.feedbackRequested.Checked = Settings.Default.feedbackRequested;
                EventHandler clickOnViewEMLHandler = null;
                clickOnViewEMLHandler = (target, ev) =>
                {
                  showRegionByName("multipleEMLView", true, false, currentWindow, (frmDisplayed) =>
                  {
                    ((multipleEMLView) frmDisplayed).reportsList = reports;
                    ((multipleEMLView) frmDisplayed).displayReport(0);
                    frmDisplayed.Activate();
                    clickOnViewEMLHandler = null;
                  });
                };
                frm.viewEML.Click -= frm.previousViewDetailsHandler;
                frm.viewEML.Click += clickOnViewEMLHandler;
                frm.previousViewDetailsHandler = clickOnViewEMLHandler;
                EventHandler clickOnReportHandler = null;

                // Unlike the single flow, this handler detaches only the view handler; the report
                // button keeps it until another multiple report replaces it.
                clickOnReportHandler = (targer, ev) =>
                {
                  frm.viewEML.Click -= clickOnViewEMLHandler;
                  clickOnViewEMLHandler = null;
                  clickOnReportHandler = null;
                  var feedbackRequested = frm.feedbackRequested.Checked;
                  var privacy = frm.privacy.Checked;
                  // The progress form is shown exclusively and the sending loop runs inside its
                  // callback; frmProgress may be null if the form could not be shown, and sending
                  // still proceeds.
                  showRegionByName("sendingReportsView", true, true, currentWindow, (frmDisplayed) =>
                  {
                    var frmProgress = frmDisplayed as sendingReportsView;
                    if (frmProgress != null)
                    {
                      frmProgress.progressBar1.Value = 0;
                      frmProgress.progressBar1.Maximum = reports.Count;
                      frmProgress.progressBar1.Step = 1;
                    }
                    else
                    {
                      DebugWriteLine("homeRibbonReportButton_click - no progressBar displayed ?");
                    }

                    // leftToReport counts outstanding server callbacks; when it reaches zero the
                    // summary view replaces the progress view. With 5 reports of which 2 fail, the
                    // failure view receives "3" and "2".
                    int leftToReport = reports.Count;
                    int reportsErrors = 0;
                    for (int i = 0; i < reports.Count; i++)
                    {
                      item = (Outlook.MailItem) items[i];
                      // The list slot is cleared as soon as its item is taken; the item is passed
                      // to ReportMailItem and the callback works on the itemMail it receives.
                      items[i] = null;
                      var report = reports[i];
                      report.feedbackRequested = feedbackRequested;
                      report.privacy = privacy;
                      report.ReportMailItem((reportResult, UID, itemMail) =>
                      {
                        DebugWriteLine("homeRibbonReportButton_click - on report callback - Thread ID:" +
                                       Thread.CurrentThread.ManagedThreadId.ToString());
                        if (reportResult == HttpStatusCode.Accepted || reportResult == HttpStatusCode.OK)
                        {
                          try
                          {
                            markRead(itemMail);
                            // report.spamfolder was fixed when the data was gathered, and items
                            // already in a junk folder are only marked read. The report is added
                            // to reportsDB after the move inside the same try, so an exception
                            // while marking or moving also leaves it out of the database.
                            if (!report.spamfolder)
                            {
                              DebugWriteLine("homeRibbonReportButton_click - report  ok - move item to junk");
                              if (SpamBeeOutlookAddin.Settings.Default.MoveReportsToJunk)
                                moveToJunkMails(itemMail, currentItemFolder);
                            }

                            reportsDB.AddReport(report);
                          }
                          catch
                          {
                            DebugWriteLine("homeRibbonReportButton_click - Exception in markRead or MoveReportsToJunk");
                          }
                        }
                        else
                        {
                          DebugWriteLine("homeRibbonReportButton_click - report not ok - mark item read");
                          reportsErrors++;
                        }

                        // The counter drops on every result, success or failure, so the summary
                        // appears when all callbacks have returned; until then each result
                        // advances the progress bar by one.
                        leftToReport--;
                        if (leftToReport == 0)
                        {
                          if (reportsErrors == 0)
                            showRegionByName("multipleReportSentView", true, true, currentWindow,
                              (frmDisplayed2) =>
                              {
                                var frmTemp = frmDisplayed2 as multipleReportSentView;
                                if (frmTemp != null)
                                {
                                  // The sent view shows the privacy note only when privacy was not
                                  // requested and the feedback note only when feedback was
                                  // requested.
                                  frmTemp.privacy.Visible = !privacy;
                                  frmTemp.feedbackRequested.Visible = feedbackRequested;
                                }
                              });
                          else
                            showRegionByName("multipleReportFailedView", true, true, currentWindow,
                              (frmDisplayed2) =>
                              {
                                multipleReportFailedView frmTemp = frmDisplayed2 as multipleReportFailedView;
                                if (frmTemp != null)
                                  frmTemp.updateResult((reports.Count - reportsErrors).ToString(),
                                    reportsErrors.ToString());
                              });
                        }
                        else if (frmProgress != null)
                        {
                          frmProgress.progressBar1.Value++;
                          frmProgress.progressBar1.Update();
                          frmProgress.Show();
                        }

                        itemMail = null;
                      }, item);
                      item = null;
                    }
                  });
                };

                frm.reportButton.Click -= frm.previousReportButtonHandler;
                frm.reportButton.Click += clickOnReportHandler;
                frm.previousReportButtonHandler = clickOnReportHandler;
                // Closing the multiple report form releases both lists.
                frm.FormClosed += (o, a) =>
                {
                  items.Clear();
                  items = null;
                  reports.Clear();
                  reports = null;
                };
                if (SpamBeeOutlookAddin.Settings.Default.OneClickReport)
                  clickOnReportHandler(this, null);
              }
            });
          }

          emailsToBeReported = null;
          DebugWriteLine("homeRibbonReportButton_click - out");
        }
      }
      catch (Exception exception)
      {
        DebugWriteLine("homeRibbonReportButton_click - Exception " + exception.Message + " " +
                       exception.StackTrace, true);
        item = null;
        emailsToBeReported = null;
      }
    }

    private void adxRibbonButton3_OnClick(object sender, AddinExpress.MSO.IRibbonControl control,
      bool pressed)
    {
    }

    /// <summary>
    /// Opens the reports window, creating it on first use and otherwise bringing the existing one
    /// forward; the notify icon and command bar handlers call it with a null control.
    /// </summary>
    private void adxRibbonButton2_OnClick(object sender, AddinExpress.MSO.IRibbonControl control,
      bool pressed)
    {
      try
      {
        if (reportsForm == null)
        {
          reportsForm = new ReportsForm();
          reportsForm.FormClosed += reportsFormClosed;
          reportsForm.Show();
        }
        else
        {
          reportsForm.Show();
          reportsForm.Activate();
        }
      }
      catch (Exception exception)
      {
        DebugWriteLine("adxRibbonButton2_OnClick - Exception " + exception.Message + " " +
                       exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Clears the static reference when the window closes, so the next open creates a new form.
    /// </summary>
    void reportsFormClosed(object sender, EventArgs args)
    {
      reportsForm = null;
    }

    /// <summary>
    /// Builds fallback report text from raw headers and a plain-text body: existing Content-Type
    /// and Content-Transfer lines are removed, an HTML UTF-8 quoted-printable header pair and a
    /// blank line are appended, then a "Body :" line and the body. Null or empty input on either
    /// side yields an empty string.
    /// </summary>
    internal string createMailReport(string header, string body)
    {
      Console.WriteLine("createMailReport");
      string payload;
      try
      {
        if (header == null || body == null || header == string.Empty || body == string.Empty || header.Length == 0 ||
            body.Length == 0)
        {
          Console.WriteLine("createMailReport - header or body not set");
          return string.Empty;
        }

        // Multiline makes ^ match at each line start and the optional \n removes the whole line:
        // "Subject: x\nContent-Type: text/plain\nFrom: y\n" becomes "Subject: x\nFrom: y\n".
        var header2 = Regex.Replace(header, "^Content-(Type|Transfer).*\n?", "",
          RegexOptions.IgnoreCase | RegexOptions.Multiline);
        header2 += "Content-Type: text/html; charset=utf-8\n" +
                   "Content-Transfer-Encoding: quoted-printable\n\n";
        payload = header2;
        payload += "\nBody :\n";
        payload += body;
        Console.WriteLine("createMailReport - payload ok");
      }
      catch (Exception exp)
      {
        DebugWriteLine("createMailReport - Exception =" + exp.Message + " " + exp.StackTrace, true);
        return string.Empty;
      }

      return payload;
    }

    /// <summary>
    /// Reads the raw header block from a MAPI string property through PropertyAccessor; any
    /// failure, a non-mail item included, returns an empty string, which in turn makes
    /// createMailReport return empty.
    /// </summary>
    internal string getMessageHeader(object item)
    {
      try
      {
        return (string)((item as Outlook.MailItem).PropertyAccessor.GetProperty(
          "http://schemas.microsoft.com/mapi/proptag/0x007D001E"));
      }
      catch (Exception exp)
      {
        DebugWriteLine("getMessageHeader - Exception =" + exp.Message + " " + exp.StackTrace, true);
        return string.Empty;
      }
    }

    /// <summary>
    /// Produces the full message as text by saving the item to a temporary file through a
    /// Redemption SafeMailItem and reading the file back. If saving fails it falls back to
    /// createMailReport with the plain-text body and headers; if that also throws, or no MAPI
    /// object can be obtained, the result is an empty string.
    /// </summary>
    internal string getMessageBody(object item)
    {

      Console.WriteLine("getMessageBody");
      object MAPIItem = null;
      string payload = string.Empty;
      // MAPIOBJECT is read only to confirm the item exposes a MAPI object; Redemption is given the
      // Outlook item itself.
      try
      {
        // get MAPI item object
        if (item is Outlook._RemoteItem)
          MAPIItem = (item as Outlook._RemoteItem).MAPIOBJECT;
        else if (item is Outlook._MailItem)
          MAPIItem = (item as Outlook._MailItem).MAPIOBJECT;
        else
          Console.WriteLine("getMessageBody - item is neither _MailItem or _RemoteItem");
      }
      catch (Exception exception)
      {
        DebugWriteLine("getMessageBody - Exception =" + exception.Message + " " + exception.StackTrace, true);
        MAPIItem = null;
      }

      if (MAPIItem != null)
      {
        // init Redemption objects
        Redemption.SafeMailItem safeMailItem = null;
        try
        {
          // If the SafeMailItem cannot be created the variable stays null and the save below
          // throws, which sends the call down the fallback path.
          safeMailItem = RedemptionLoader.new_SafeMailItem();
        }
        catch (Exception exception)
        {
          DebugWriteLine("getMessageBody - Exception extracting body:" + exception.Message + " " + exception.StackTrace,
            true);
        }

        try
        {
          string fileTempPath = null;
          try
          {
            safeMailItem.Item = (Microsoft.Office.Interop.Outlook.MailItem) item;
            fileTempPath = Path.GetTempFileName();
            // The numeric argument selects the save format passed to Redemption; the file is read
            // as text with default encoding detection and deleted right after.
            safeMailItem.SaveAs(fileTempPath, 1031);
            payload = File.ReadAllText(fileTempPath);
            File.Delete(fileTempPath);
          }
          catch (Exception exp)
          {
            DebugWriteLine("getMessageBody - fallback to getMessageBodyWithoutFile - exception:" + exp.Message + " " +
                           exp.StackTrace, true);
            payload = (item as Outlook.MailItem).Body;
            var header = getMessageHeader(item);
            payload = createMailReport(header, payload);
            // GetTempFileName has already created the file by this point, so it is deleted on this
            // path as well.
            if (fileTempPath != null) File.Delete(fileTempPath);
          }
        }
        catch (Exception exception)
        {
          payload = String.Empty;
          DebugWriteLine("getMessageBody - body will be empty - exception:" + exception.Message + " " + exception.StackTrace, true);
        }
        finally
        {
          MAPIItem = null;
          safeMailItem = null;
        }
      }

      MAPIItem = null;

      return payload;
    }

    /// <summary>
    /// Marks a mail item read and saves it, only when it is currently unread; non-mail and
    /// already-read items are left untouched. Setting the flag and saving have separate catch
    /// blocks, so a failed flag change still attempts the save.
    /// </summary>
    internal void markRead(object item)
    {
      // Names the last step reached, for the outer error message.
      string step = string.Empty;
      try
      {
        DebugWriteLine("markRead");
        if (item is Outlook.MailItem)
          if ((item as Outlook.MailItem).UnRead)
          {
            step = "Mark unread mail item";
            try
            {
              (item as Outlook.MailItem).UnRead = false;
            }
            catch (COMException exception)
            {
              DebugWriteLine(
                "COM Exception 1 marking item read" + exception.Message + " " + exception.StackTrace);
            }
            catch
            {
              DebugWriteLine("Exception marking item read");
            }

            DebugWriteLine("markRead - _MailItem marked unread");
            try
            {
              step = "Save mail item";
              (item as Outlook.MailItem).Save();
              DebugWriteLine("markRead - _MailItem saved");
            }
            catch (COMException exception)
            {
              DebugWriteLine(
                "COM Exception 2 marking item read" + exception.Message + " " + exception.StackTrace);
            }
            catch
            {
              DebugWriteLine("Exception saving item marked read");
            }
          }
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "markRead - Exception marking item read after " + step + " " + exception.Message + " " +
          exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Resolves the recipient and opens its shared default junk folder; returns null for a null or
    /// unresolved recipient, a missing folder or any exception.
    /// </summary>
    private Outlook.MAPIFolder getDefaultJunkFolderForRecipient(Outlook._Application OutlookApp,
      Outlook.Recipient myRecipient)
    {
      if (myRecipient == null)
      {
        DebugWriteLine("getDefaultJunkFolderForRecipient - myRecipient is null");
        return null;
      }

      try
      {
        DebugWriteLine("getDefaultJunkFolderForRecipient");
        Outlook.MAPIFolder defaultJunkFolder = null;
        Outlook.NameSpace mapiNameSpace = OutlookApp.GetNamespace("MAPI");
        // Only a recipient that resolves is passed to GetSharedDefaultFolder.
        myRecipient.Resolve();
        if (myRecipient.Resolved)
        {
          DebugWriteLine("getDefaultJunkFolderForRecipient - recipient Resolved");
          defaultJunkFolder = mapiNameSpace.GetSharedDefaultFolder(myRecipient,
            Outlook.OlDefaultFolders.olFolderJunk);
          if (defaultJunkFolder != null)
          {
            myRecipient = null;
            mapiNameSpace = null;
            return defaultJunkFolder;
          }
        }
        else
        {
          DebugWriteLine("getDefaultJunkFolderForRecipient - unresolved recipient");
        }

        myRecipient = null;
        mapiNameSpace = null;

        return null;
      }
      catch (Exception exception)
      {
        DebugWriteLine("getDefaultJunkFolderForRecipient - Exception " + exception.Message + " " + exception.StackTrace, true);
        return null;
      }
    }

    /// <summary>
    /// Marks the mail read and moves it into the default junk folder of the store that holds
    /// currentFolder, not of the item's own store. A null folder or mail does nothing; errors while
    /// moving are reported.
    /// </summary>
    internal void moveToJunkMails(Outlook.MailItem emailToMove, Outlook.MAPIFolder currentFolder = null)
    {
      Console.WriteLine("moveToJunkMails");
      if (currentFolder == null || !(currentFolder is Outlook.MAPIFolder) || emailToMove == null ||
          !(emailToMove is Outlook.MailItem))
      {
        DebugWriteLine("moveToJunkMails - currentFolder is not a MAPI Folder !!", false);
        currentFolder = null;
        emailToMove = null;
        return;
      }

      Outlook.MAPIFolder junkFolder = null;
      try
      {
        emailToMove.UnRead = false;
        junkFolder = currentFolder.Store.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJunk);
        emailToMove.Move(junkFolder);
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "moveToJunkMails - Exception while moving email " + exception.Message + " " + exception.StackTrace,
          true);
      }

      junkFolder = null;
      emailToMove = null;
      currentFolder = null;
      emailToMove = null;
    }

    /// <summary>
    /// Tells whether the item's folder, or currentFolder when given, is its store's default junk
    /// folder by comparing full folder paths exactly. Any exception yields true, so callers treat
    /// an unknown location as already junk and skip the move.
    /// </summary>
    internal Boolean currentFolderJunk(object item, Outlook.MAPIFolder currentFolder = null)
    {
      Console.WriteLine("currentFolderJunk");
      bool status = false;
      Outlook.MAPIFolder currentItemParent;
      try
      {
        if (currentFolder == null)
        {
          currentItemParent = (item as Outlook.MailItem).Parent as Outlook.MAPIFolder;
        }
        else
        {
          currentItemParent = currentFolder;
        }

        Outlook.MAPIFolder junkFolder = currentItemParent.Store.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJunk);
        // A store without a junk folder leaves an empty path, and the comparison is then false for
        // any real folder.
        string junkFolderPath = "";
        if (junkFolder != null)
        {
          junkFolderPath = junkFolder.FullFolderPath;
        }

        status = (currentItemParent.FullFolderPath.Equals(junkFolderPath));
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "currentFolderJunk - Exception:" + exception.Message + " Trace:" + exception.StackTrace, true);
        status = true;
      }
      finally
      {
        currentItemParent = null;
      }

      return status;
    }

    #region postError

    /// <summary>
    /// Sends an error report from a background task and returns at once; the caller never sees the
    /// outcome, and every failure, from building the request to reading the response, is swallowed.
    /// </summary>
    private void postError(string errorMessage, string exceptionMessage, string stackTrace)
    {
      try
      {
        Task.Run(() =>
        {
          try
          {
            HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(Properties.Resources.exceptionReportURL);
            string logFileString = "not transmitted";
            string environment = string.Empty;
            try
            {
              var is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
              var is64BitProcess = Environment.Is64BitProcess;
              var osVersion = Environment.OSVersion.VersionString;
              var runtimeVersion = Environment.Version.ToString();
              environment = "os " + osVersion + " " + (is64BitOperatingSystem ? "x64" : "x86") + "app " +
                            (is64BitProcess ? "x64" : "x86") + " runtime version=" + runtimeVersion;
            }
            catch
            {
              environment = "could not get os info";
            }

            // The three caller strings are escaped by JsonConvert.ToString; version and
            // environment are inserted raw between quotes.
            string contents = "{\"errorMessage\":" + JsonConvert.ToString(errorMessage);
            contents += ",\"exceptionMessage\":" + JsonConvert.ToString(exceptionMessage);
            contents += ",\"stackTrace\":" + JsonConvert.ToString(stackTrace);
            contents += ",\"logs\":\"" + logFileString + "\"";
            contents += ",\"version\":\"" + this.GetType().Assembly.GetName().Version.ToString() + "\"";
            contents += ",\"environment\":\"Module " + AddinName + " / " +
                        System.Windows.Forms.Application.ProductName +
                        " v" + System.Windows.Forms.Application.ProductVersion + "env " + environment + "\"";
            contents += "}";
            // These replacements run over the whole payload: raw line breaks become a space or a
            // period and apostrophes, including those inside the messages, become spaces. Line
            // breaks in the three messages were already escaped by JsonConvert.ToString and are
            // not touched.
            contents = contents.Replace('\r', ' ');
            contents = contents.Replace('\n', '.');
            contents = contents.Replace('\'', ' ');
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(contents);

            httpWebRequest.Method = "POST";
            // The body is JSON declared as plain text; the length is counted in UTF-8 bytes, not
            // characters.
            httpWebRequest.ContentType = "text/plain";
            httpWebRequest.ContentLength = byteArray.Length;
            using (Stream dataStream = httpWebRequest.GetRequestStream())
            {
              dataStream.Write(byteArray, 0, byteArray.Length);
            }

            using (HttpWebResponse response = (HttpWebResponse) httpWebRequest.GetResponse())
            {
              // The response body is read to complete the exchange and then discarded.
              var responseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
          }
          catch
          {
          }
        });
      } // fire and forget
      catch
      {
      }
    }

    #endregion

    /// <summary>
    /// When the forms manager initializes, every region starts hidden.
    /// </summary>
    private void regionsFormsManager_OnInitialize()
    {
      hideAllRegions();
    }

    private void regionsFormsManager_OnError(object sender, AddinExpress.OL.ErrorEventArgs args)
    {
      DebugWriteLine("regionsFormsManager_OnError - ERROR");
    }

    private void adxOutlookAppEvents1_OnBeforeFormRegionShow(object sender, object formRegion)
    {
    }

    /// <summary>
    /// Switching folders hides every region, so a report or alert form for a mail in the old folder
    /// does not stay on screen.
    /// </summary>
    private void adxOutlookAppEvents1_ExplorerFolderSwitch(object sender, object explorer)
    {
      hideAllRegions();
    }

    int selectionChangeEventCount = 0;
    /// <summary>
    /// Only every second selection event is processed: the first sets the count to 1 and returns,
    /// the second resets it to 0 and continues. Events for an explorer that is not the active
    /// window are ignored, and the report split button is enabled only while something is selected.
    /// </summary>
    private void adxOutlookAppEvents1_ExplorerSelectionChange(object sender, object explorer)
    {
      selectionChangeEventCount++;
      if (selectionChangeEventCount == 1)
        return;
      selectionChangeEventCount = 0; 
      if (OutlookApp.ActiveWindow() != explorer) return;
      DebugWriteLine("adxOutlookAppEvents1_ExplorerSelectionChange");
      Outlook.Selection selection = null;
      try
      {
        selection = (explorer as Outlook.Explorer).Selection;
        if (selection == null || selection.Count == 0)
        {
          adxRibbonSplitButton2.Enabled = false;
          return;
        }
        else
        {
          adxRibbonSplitButton2.Enabled = true;
        }

        checkEmailInExplorer(explorer as Outlook.Explorer);
      }
      catch (Exception exception)
      {
        selection = null;
        DebugWriteLine(
          "adxOutlookAppEvents1_ExplorerSelectionChange - exception:" + exception.Message + " Trace:" +
          exception.StackTrace, true);
      }
    }

    /// <summary>
    /// The synchronization context is captured before StopPhishing starts raising report updates,
    /// and reportsDB is created after Start, which is why the update handler checks reportsDB for
    /// null.
    /// </summary>
    private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
    {
      try
      {
        DebugWriteLine("AddinModule_AddinStartupComplete - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());
        // When the thread has no current context, a new WindowsFormsSynchronizationContext is
        // used.
        TheWindowsFormsSynchronizationContext = SynchronizationContext.Current ??
                                                new WindowsFormsSynchronizationContext();
        StopPhishing.stopPhishing.OnReportUpdate += (o, args) => TheWindowsFormsSynchronizationContext.Post(state =>
        {
          // Each update carries a report uid and its new status; after storing it,
          // showNotification raises the tray count by one.
          reportsDB?.UpdateStatus((string)args.update["uid"], (string)args.update["status"]);
          showNotification();
        }, null);
        StopPhishing.stopPhishing.Start();
        reportsDB = new userReportsDB();
      }
      catch (Exception ex)
      {
        DebugWriteLine("AddinModule_AddinStartupComplete - Exception " + ex.Message + " " + ex.StackTrace, true);
      }
      
      try
      {
        // The version check makes a blocking HTTP request on the startup thread.
        checkLatestVersion();
      }
      catch (Exception ex)
      {
        DebugWriteLine("AddinModule_AddinStartupComplete - Exception checking last version:" + ex.Message + " " + ex.StackTrace,
          true);
      }

      try
      {
      // Captions come from the localized resource strings, replacing the designer text; the three
      // report buttons share one label, as do the two options buttons and the two reports buttons.
      adxRibbonSplitButton2.Caption = SpamBeeOutlookAddin.Resources.Resource1.reportButtonLabel;
      adxRibbonButton7.Caption = SpamBeeOutlookAddin.Resources.Resource1.optionsButtonLabel;
      adxRibbonButton8.Caption = SpamBeeOutlookAddin.Resources.Resource1.reportsButtonLabel;
      adxRibbonButton6.Caption = SpamBeeOutlookAddin.Resources.Resource1.reportButtonLabel;
      adxRibbonButton1.Caption = SpamBeeOutlookAddin.Resources.Resource1.optionsButtonLabel;
      adxRibbonButton2.Caption = SpamBeeOutlookAddin.Resources.Resource1.reportsButtonLabel;
      adxRibbonButton3.Caption = SpamBeeOutlookAddin.Resources.Resource1.reportButtonLabel;
      }
      catch (Exception ex)
      {
        DebugWriteLine("AddinModule_AddinStartupComplete - Exception in control init" + ex.Message + " " + ex.StackTrace,
          true);
      }
    }

    /// <summary>
    /// Stops StopPhishing, closes the database and removes the tray icon; exceptions here are
    /// ignored.
    /// </summary>
    private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
    {
      try
      {
        StopPhishing.stopPhishing.Stop();
        if (reportsDB != null)
          reportsDB.closeDatabase();
        reportsDB = null;
        notifyIcon1.Visible = false;
        notifyIcon1.Dispose();
        notifyIcon1 = null;
      }
      catch
      {
      }

      ;
    }

    /// <summary>
    /// Closes the database if begin-shutdown has not already done so, then sets shutingdown and
    /// closes the log.
    /// </summary>
    private void adxOutlookAppEvents1_Quit(object sender, EventArgs e)
    {
      try
      {
        if (reportsDB != null)
          reportsDB.closeDatabase();
        reportsDB = null;
        shutingdown = true;
        logFile?.Close();
      }
      catch
      {
      }

      ;
    }

    /// <summary>
    /// The options dialog is modal, so the handler disposes it only after it closes.
    /// </summary>
    private void homeRibbonOptionsButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control,
      bool pressed)
    {
      try
      {
        ParametersForm paramForm = new ParametersForm();
        paramForm.ShowDialog();
        paramForm.Dispose();
      }
      catch (Exception exception)
      {
        DebugWriteLine("homeRibbonOptionsButton_OnClick - Exception " + exception.Message + " " +
                       exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Command-bar path to the reports window, reusing the ribbon handler with a null control.
    /// </summary>
    private void adxCommandBarButton2_Click(object sender)
    {
      try
      {
        adxRibbonButton2_OnClick(sender, null, true);
      }
      catch (Exception exception)
      {
        DebugWriteLine("adxCommandBarButton2_Click - Exception " + exception.Message + " " +
                       exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Command-bar path to the options dialog, same as the ribbon options button.
    /// </summary>
    private void adxCommandBarButton1_Click(object sender)
    {
      try
      {
        ParametersForm paramForm = new ParametersForm();
        paramForm.ShowDialog();
        paramForm.Dispose();
      }
      catch (Exception exception)
      {
        DebugWriteLine("adxCommandBarButton1_Click - Exception " + exception.Message + " " +
                       exception.StackTrace, true);
      }
    }

    void ConnectToSelectedItem(Object explorer)
    {
    }

    /// <summary>
    /// Cleared once the last explorer closes.
    /// </summary>
    bool canConnect = true;
    private int inspectorActivateEventCount = 0;
    /// <summary>
    /// As with selection changes, only every second activation is processed; minimized windows and
    /// empty inspectors are skipped. Processing hides every region before the mail is checked, so
    /// only the alert for this mail can reappear.
    /// </summary>
    private void adxOutlookAppEvents1_InspectorActivate(object sender, object inspector, string folderName)
    {
      try
      {
        inspectorActivateEventCount++;
        if (inspectorActivateEventCount == 1)
          return;
        else inspectorActivateEventCount = 0;
        if ((inspector as Outlook.Inspector).WindowState != Outlook.OlWindowState.olMaximized
            && (inspector as Outlook.Inspector).WindowState != Outlook.OlWindowState.olNormalWindow)
          return;
        if ((inspector as Outlook.Inspector).CurrentItem == null)
          return;
        DebugWriteLine("adxOutlookAppEvents1_InspectorActivate - in - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());
        hideAllRegions();
        checkEmailInInspector(inspector);
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "adxOutlookAppEvents1_InspectorActivate - Exception:" + exception.Message + " Trace:" + exception.StackTrace,
          true);
      }
    }

    private void adxOutlookAppEvents1_ExplorerActivate(object sender, object explorer)
    {
      try
      {
        DebugWriteLine("adxOutlookAppEvents1_ExplorerActivate");
        checkEmailInExplorer(explorer as Outlook.Explorer);
        // The reminder shows when enabled with a positive frequency and at least that many whole
        // days have passed in UTC: with frequency 7 and the last reminder 8 days ago, it shows and
        // LastReminder becomes now.
        if (SpamBeeOutlookAddin.Settings.Default.Reminder &&
            SpamBeeOutlookAddin.Settings.Default.ReminderFrequency > 0)
        {
          if ((DateTime.UtcNow - SpamBeeOutlookAddin.Settings.Default.LastReminder).Days >=
              SpamBeeOutlookAddin.Settings.Default.ReminderFrequency)
          {
            Console.WriteLine("adxOutlookAppEvents1_ExplorerActivate display Reminder");
            // LastReminder is saved before the window opens, so a failure in the window still
            // counts as reminded.
            SpamBeeOutlookAddin.Settings.Default.LastReminder = DateTime.UtcNow;
            SpamBeeOutlookAddin.Settings.Default.Save();
            ReminderWindow frm = new ReminderWindow();
            frm.Show();
          }
        }
      }
      catch (Exception exception)
      {
        DebugWriteLine("adxOutlookAppEvents1_ExplorerActivate - Exception :" + exception.Message + " " +
                       exception.StackTrace, true);
      }
    }

    /// <summary>
    /// The explorer count is read after the close, and zero clears canConnect; if reading the count
    /// fails, i stays 0 with the same effect.
    /// </summary>
    private void adxOutlookAppEvents1_ExplorerClose(object sender, object explorer)
    {
      int i = 0;
      try
      {
        i = OutlookApp.Explorers.Count;
      }
      catch (Exception exception)
      {
        DebugWriteLine("adxOutlookAppEvents1_ExplorerClose - Exception :" + exception.Message + " " +
                       exception.StackTrace, true);
      }
      finally {}
      if (i == 0)
        canConnect = false;
    }

    private void InspectorPageChangeHandler(string pageName)
    {
      DebugWriteLine("InspectorPageChangeHandler - pageName=" + pageName);
    }

    private void adxOutlookAppEvents1_PageChange(object sender, AddinExpress.MSO.ADXOlPageChangeEventArgs e)
    {
      DebugWriteLine("adxOutlookAppEvents1_PageChange");
    }

    /// <summary>
    /// Checks the selection only when it is exactly one mail item; empty, multiple or non-mail
    /// selections end with just a log line.
    /// </summary>
    private void checkEmailInExplorer(Outlook.Explorer explorer)
    {
      try
      {
        if (explorer == null)
          return;
        Outlook.Selection selection = explorer.Selection;
        if (selection.Count == 0)
        {
          DebugWriteLine("checkEmailInExplorer - no mail selected");
          return;
        }

        if (selection.Count > 1)
        {
          DebugWriteLine("checkEmailInExplorer - more than 1 mail selected");
          return;
        }

        object selectedItem = selection[1];
        if (!(selectedItem is Outlook.MailItem))
        {
          DebugWriteLine("checkEmailInExplorer - selected item is not a MailItem");
          return;
        }

        Outlook.MailItem mailOpen = selectedItem as Outlook.MailItem;
        checkEmailForPhishing(mailOpen, explorer);
      }
      catch (Exception exception)
      {
        DebugWriteLine("checkEmailInExplorer - Exception :" + exception.Message + " " + exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Checks the inspector's item only when it is a mail item that has been sent, which skips
    /// drafts being composed.
    /// </summary>
    private void checkEmailInInspector(object _inspector)
    {
      try
      {
        Outlook.Inspector inspector = (Outlook.Inspector)_inspector;
        if (inspector == null) return;
        if (inspector.CurrentItem == null || !(inspector.CurrentItem is Outlook.MailItem))
        {
          DebugWriteLine("checkEmailInInspector - no current item or it is not a MailItem");
          return;
        }

        Outlook.MailItem mailOpen = (Outlook.MailItem)inspector.CurrentItem;
        if (mailOpen.Sent == false)
        {
          DebugWriteLine("checkEmailInInspector - mail in compose mode");
          return;
        }

        checkEmailForPhishing(mailOpen, _inspector);
        inspector = null;
      }
      catch (Exception exception)
      {
        DebugWriteLine("checkEmailInInspector - Exception :" + exception.Message + " " + exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Decides whether to show the phishing alert for one mail. The alert is hidden first, so it
    /// stays hidden on every early exit: feature off, no EntryID, no HTML body or no URLs. Results
    /// are cached per EntryID through StopPhishing, so a cached answer skips the scan.
    /// </summary>
    private void checkEmailForPhishing(Outlook.MailItem mailOpen, object window)
    {
      try
      {
        hidePhishingRibbon(window);
        if (!SpamBeeOutlookAddin.Settings.Default.stopPhishing) 
          return;
        if (mailOpen == null || mailOpen.EntryID == null) 
          return;
        // The cached answer has three values: null for not yet checked, true for phishing found
        // and false for clean.
        bool? isChecked = StopPhishing.stopPhishing.AlreadyChecked(mailOpen.EntryID);
        if (isChecked != null)
        {
          DebugWriteLine("checkEmailForPhishing - mail Id already checked", false);
          if (isChecked == true)
            showPhishingRibbon(window);
          return;
        }
        DebugWriteLine("checkEmailForPhishing - email : " + mailOpen.Subject);

        // Plain-text mails are not scanned at all, even though the plain body is searched further
        // down for HTML mails.
        if (mailOpen.HTMLBody == null || mailOpen.HTMLBody.Length == 0)
        {
          DebugWriteLine("checkEmailForPhishing - no Html body, format is text is :" + mailOpen.BodyFormat.ToString(), false);
          return;
        }

        Outlook.Folder itemParent = (Outlook.Folder) mailOpen.Parent;
        HashSet<string> URLs = new HashSet<string>();
        HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
        doc.LoadHtml(mailOpen.HTMLBody);

        // Every element with an href attribute is considered, not only anchors; SelectNodes
        // returns null when none match.
        HtmlNodeCollection allLink = doc.DocumentNode.SelectNodes("//*[@href]");
        if (allLink != null && allLink.Count > 0)
        {
          foreach (HtmlNode node in allLink)
          {
            // IsMatch looks for an http or https URL anywhere in the attribute and the whole value
            // is stored, so mailto or relative hrefs are dropped.
            string newURL = node.Attributes["href"].Value;
            // must test on trailing character
            if (Regex.IsMatch(newURL,@"https?://[^\s]+?(\s+|$)", RegexOptions.ECMAScript | RegexOptions.IgnoreCase))
            {
              DebugWriteLine("checkEmailForPhishing - Found URL: " + newURL);
              URLs.Add(newURL);
            }
          }
        }
        else
          DebugWriteLine("checkEmailForPhishing - No URL in HTML body", false);
        if (mailOpen.Body != null && mailOpen.Body.Length > 0)
        {
          MatchCollection matchResults =
            Regex.Matches(mailOpen.Body, @"https?://[^\s]+?(\s+|$)",
              RegexOptions.ECMAScript | RegexOptions.IgnoreCase | RegexOptions.Multiline);
          if (matchResults != null && matchResults.Count > 0)
          {
            char[] trimChars = {' ', '\t', '\r', '\n', '>'};
            foreach (var url in matchResults)
            {
              string newUrl = ((Match) url).Value.TrimEnd(trimChars);
              if (!Regex.IsMatch(newUrl, @"^http?://\s*$",
                RegexOptions.ECMAScript | RegexOptions.IgnoreCase))
                URLs.Add(newUrl);
              DebugWriteLine("checkEmailForPhishing - Found URL in Text : " + newUrl, false);
            }
          }
        }

        if (URLs.Count == 0)
        {
          DebugWriteLine("checkEmailForPhishing - No link in mail");
          return;
        }

        // The checker runs on a thread-pool thread through BeginInvoke while this thread spins on
        // DoEvents until the callback lowers the counter. The same URLs set is handed over and
        // whatever remains in it afterwards is taken as phishing URLs; an exception in the checker
        // clears the set, so the mail is then cached as clean.
        int urlCounter = 0;
        StopPhishing.stopPhishing.AsyncURLChecker.AsyncMethodCheckURLs caller =
          new StopPhishing.stopPhishing.AsyncURLChecker().URLsChecker;
        // The counter is raised before BeginInvoke so the wait loop cannot see zero before the
        // callback has run.
        Interlocked.Increment(ref urlCounter);
        caller.BeginInvoke(URLs, ar =>
        {
          try
          {
            caller.EndInvoke(ar);
          }
          catch (Exception exception)
          {
            URLs.Clear();
            DebugWriteLine("checkEmailForPhishing - Exception checking urls:" + exception.Message, true);
          }
          Interlocked.Decrement(ref urlCounter);
        }, null);
        try
        {
          // While waiting, DoEvents processes other window messages, so Outlook events can run
          // re-entrantly, this method for another mail included.
          while (urlCounter > 0)
          {
            Application.DoEvents();
          }
        }
        catch
        {
        }

        if (URLs.Count > 0)
        {
          DebugWriteLine("checkEmailForPhishing - Phishing URL found - Thread ID "+Thread.CurrentThread.ManagedThreadId.ToString());
        }
        else
        {
          DebugWriteLine("checkEmailForPhishing - No Phishing URL found - Thread ID "+Thread.CurrentThread.ManagedThreadId.ToString());
          StopPhishing.stopPhishing.setCheckCache(mailOpen.EntryID, false);
          mailOpen = null;
          return; // do not display ribbon because no phishing URL found
        }

        // The mail is cached as phishing only after the check has finished.
        StopPhishing.stopPhishing.setCheckCache(mailOpen.EntryID, true);
        try
        {
          // display ribbon because phishing URLs found
          showPhishingRibbon(window);
        }
        catch (Exception exception)
        {
          DebugWriteLine(
            "checkEmailForPhishing - Exception processing urls check result:" + exception.Message, true);
        }
      }
      catch (Exception exception)
      {
        DebugWriteLine("checkEmailForPhishing - Exception :" + exception.Message + " Trace:" + exception.StackTrace,
          true);
      }
    }

    /// <summary>
    /// Manual reminder: opens the reminder window and restarts the automatic reminder period from
    /// now.
    /// </summary>
    private void adxRibbonButton9_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
    {
      Console.WriteLine("adxRibbonButton9_OnClick display Reminder");
      SpamBeeOutlookAddin.Settings.Default.LastReminder = DateTime.UtcNow;
      SpamBeeOutlookAddin.Settings.Default.Save();
      ReminderWindow frm = new ReminderWindow();
      frm.Show();
    }

    /// <summary>
    /// Redraws the tray icon with the update count and shows a balloon for ten seconds. The count
    /// is drawn in bold orange-red over the 32 by 32 base icon, so a count of 12 appears as the
    /// text "12" at offset 1,2. The drawing objects are disposed, while the icon built from the
    /// bitmap handle stays in use as the tray icon.
    /// </summary>
    internal void showNotification()
    {
      try
      {
        notificationCounter++;
        Bitmap img = new Bitmap(32, 32);
        Icon backImg = Properties.Resources.icon32;
        Font drawFont = new Font("Calibri", 16, FontStyle.Bold);
        SolidBrush drawBrush = new SolidBrush(Color.OrangeRed);
        Graphics drawing = Graphics.FromImage(img);
        drawing.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
        drawing.DrawIcon(backImg, 0, 0);
        drawing.DrawString(notificationCounter.ToString(), drawFont, drawBrush, 1, 2);
        Icon drawedIcon = System.Drawing.Icon.FromHandle(img.GetHicon());
        drawFont.Dispose();
        drawBrush.Dispose();
        drawing.Dispose();
        img.Dispose();
        // NotifyIcon text is limited to 63 characters, so the resource text is cut to its first
        // 63.
        CurrentInstance.notifyIcon1.Text = SpamBeeOutlookAddin.Resources.Resource1.notificationText.Substring(0,63);
        CurrentInstance.notifyIcon1.BalloonTipTitle = SpamBeeOutlookAddin.Resources.Resource1.notificationTitle;
        CurrentInstance.notifyIcon1.BalloonTipText =
          SpamBeeOutlookAddin.Resources.Resource1.notificationText.Substring(0, 63);
        CurrentInstance.notifyIcon1.Icon = drawedIcon;
        CurrentInstance.notifyIcon1.Visible = true;
        CurrentInstance.notifyIcon1.ShowBalloonTip(10000);
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "showNotification - Exception :" + exception.Message + " Trace:" + exception.StackTrace, true);
      }
    }

    /// <summary>
    /// Clicking the balloon resets the count, opens the reports window and hides the tray icon
    /// until the next update.
    /// </summary>
    void notifyIcon1_BalloonTipClicked(object sender, System.EventArgs e)
    {
      try
      {
        notificationCounter = 0;
        adxRibbonButton2_OnClick(sender, null, true);
        notifyIcon1.Visible = false;
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "notifyIcon1_BalloonTipClicked - Exception :" + exception.Message + " Trace:" + exception.StackTrace,
          true);
      }
    }

    /// <summary>
    /// One click can also raise MouseClick; the second call finds reportsForm already set and only
    /// shows and activates it again.
    /// </summary>
    void notifyIcon1_Click(object sender, System.EventArgs e)
    {
      try
      {
        notificationCounter = 0;
        adxRibbonButton2_OnClick(sender, null, true);
        notifyIcon1.Visible = false;
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "notifyIcon1_Click - Exception :" + exception.Message + " Trace:" + exception.StackTrace, true);
      }
    }

    void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
    {
      try
      {
        notificationCounter = 0;
        adxRibbonButton2_OnClick(sender, null, true);
        notifyIcon1.Visible = false;
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "notifyIcon1_DoubleClick - Exception :" + exception.Message + " Trace:" + exception.StackTrace, true);
      }
    }

    void notifyIcon1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      try
      {
        notificationCounter = 0;
        adxRibbonButton2_OnClick(sender, null, true);
        notifyIcon1.Visible = false;
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "notifyIcon1_MouseClick - Exception :" + exception.Message + " Trace:" + exception.StackTrace, true);
      }
    }

    void notifyIcon1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      try
      {
        notificationCounter = 0;
        adxRibbonButton2_OnClick(sender, null, true);
        notifyIcon1.Visible = false;
      }
      catch (Exception exception)
      {
        DebugWriteLine(
          "notifyIcon1_MouseDoubleClick - Exception :" + exception.Message + " Trace:" + exception.StackTrace,
          true);
      }
    }

    /// <summary>
    /// Reads a small XML feed and compares its version with the assembly version; when the feed is
    /// newer, notifyIcon2 shows a balloon and newVersionUrl holds the download address. Returns
    /// true whenever the feed was read with status OK, newer or not, and false with no connection
    /// or on any error.
    /// </summary>
    private bool checkLatestVersion()
    {
      HttpWebResponse response = null;
      try
      {
        if (!InternetConnection.IsConnectedToInternet())
        {
          Console.WriteLine("checkLatestVersion - no connection");
          return false;
        }

        HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(Properties.Resources.UrlLatestVersion);
        httpWebRequest.Method = "GET";
        httpWebRequest.ContentType = "application/x-www-form-urlencoded";
        response = (HttpWebResponse) httpWebRequest.GetResponse();
        var latest = new StreamReader(response.GetResponseStream()).ReadToEnd();

        if (response != null)
        {
          if (response.StatusCode.ToString() == "OK")
          {
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(latest)))
            {
              // Only the first attribute of the first version element and of the first url element
              // are read, whatever their names.
              reader.ReadToFollowing("version");
              reader.MoveToFirstAttribute();
              var versionDistant = reader.Value;
              reader.ReadToFollowing("url");
              reader.MoveToFirstAttribute();
              newVersionUrl = reader.Value;
              Console.WriteLine("Versions : online=" + versionDistant + " " + newVersionUrl);
              if (this.GetType().Assembly.GetName().Version.CompareTo(System.Version.Parse(versionDistant)) < 0)
              {
                // Texts longer than 64 characters are cut to 63 for the NotifyIcon limit.
                if (Resources.Resource1.newVersionAvailable.Length > 64)
                {
                  CurrentInstance.notifyIcon2.Text = Resources.Resource1.newVersionAvailable.Substring(0, 63);
                  CurrentInstance.notifyIcon2.BalloonTipText =
                    Resources.Resource1.newVersionAvailable.Substring(0, 63);
                }
                else
                {
                  CurrentInstance.notifyIcon2.Text = Resources.Resource1.newVersionAvailable;
                  CurrentInstance.notifyIcon2.BalloonTipText = Resources.Resource1.newVersionAvailable;
                }

                CurrentInstance.notifyIcon2.BalloonTipTitle = AddinName;
                CurrentInstance.notifyIcon2.Visible = true;
                CurrentInstance.notifyIcon2.ShowBalloonTip(10000);
              }
              else
              {
                Console.WriteLine("No new version");
              }
            }

            return true;
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        DebugWriteLine("checkLatestVersion - Exception while checking version " + ex.Message + " " + ex.StackTrace, true);
        return false;
      }
      finally
      {
        response?.Close();
      }
    }

    private void notifyIcon2_BalloonTipClicked(object sender, EventArgs e)
    {
      try
      {
        // Checking Visible first means only the first of the several events one click raises opens
        // the dialog, since it hides the icon.
        if (notifyIcon2.Visible)
        {
          notifyIcon2.Visible = false;
          openNewVersionDialog();
        }
      }
      catch (Exception ex)
      {
        DebugWriteLine("notifyIcon2_BalloonTipClicked - Exception :" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    /// <summary>
    /// Opens the new version window pointed at the address from the version feed; nothing happens
    /// before a feed has supplied one.
    /// </summary>
    private void openNewVersionDialog()
    {
      try
      {
        if (newVersionUrl == null) return;
        newVersion frm = new newVersion();
        frm.newVersionUrl = newVersionUrl;
        frm.Show();
      }
      catch (Exception ex)
      {
        DebugWriteLine("openNewVersionDialog - Exception :" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    private void notifyIcon2_Click(object sender, EventArgs e)
    {
      try
      {
        if (notifyIcon2.Visible)
        {
          notifyIcon2.Visible = false;
          openNewVersionDialog();
        }
      }
      catch (Exception ex)
      {
        DebugWriteLine("notifyIcon2_Click - Exception :" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    private void notifyIcon2_DoubleClick(object sender, EventArgs e)
    {
      try
      {
        if (notifyIcon2.Visible)
        {
          notifyIcon2.Visible = false;
          openNewVersionDialog();
        }
      }
      catch (Exception ex)
      {
        DebugWriteLine("notifyIcon2_DoubleClick - Exception :" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    private void notifyIcon2_MouseClick(object sender, MouseEventArgs e)
    {
    }

    /// <summary>
    /// Context-menu path into the report flow; the null control makes it use Outlook's active
    /// window.
    /// </summary>
    private void contextMenu_Click(object sender, IRibbonControl control, bool pressed)
    {
      try
      {
        homeRibbonReportButton_click(sender, null, true);
      }
      catch (Exception ex)
      {
        DebugWriteLine("contextMenu_Click - Exception :" + ex.Message + " " + ex.StackTrace, true);
      }
    }

    /// <summary>
    /// Marks Add-in Express errors handled and posts them as errors.
    /// </summary>
    private void AddinModule_OnError(ADXErrorEventArgs e)
    {
      e.Handled = true;
      DebugWriteLine("AddinModule_OnError - Exception :" + e.ADXError.Message + " trace:" + e.ADXError.StackTrace, true);
    }

    /// <summary>
    /// Reads a COM object's type name through its IDispatch type information.
    /// </summary>
    public static class TypeInformation
    {
      /// <summary>
      /// Redeclares IDispatch locally with its standard IID; only the first three methods are
      /// declared, which is enough because vtable slots follow declaration order and GetTypeInfo is
      /// the second of them.
      /// </summary>
      [ComImport]
      [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
      [Guid("00020400-0000-0000-C000-000000000046")]
      private interface IDispatch
      {
        int GetTypeInfoCount();

        [return: MarshalAs(UnmanagedType.Interface)]
        ITypeInfo GetTypeInfo(
          [In, MarshalAs(UnmanagedType.U4)] int iTInfo,
          [In, MarshalAs(UnmanagedType.U4)] int lcid);

        void GetIDsOfNames(
          [In] ref Guid riid,
          [In, MarshalAs(UnmanagedType.LPArray,
           ArraySubType = UnmanagedType.LPWStr,
           SizeParamIndex = 2)]
          string[] rgszNames,
          [In, MarshalAs(UnmanagedType.U4)] int cNames,
          [In, MarshalAs(UnmanagedType.U4)] int lcid,
          [Out, MarshalAs(UnmanagedType.LPArray,
           ArraySubType = UnmanagedType.I4,
           SizeParamIndex = 2)]
          int[] rgDispId);
      }

      /// <summary>
      /// Returns null when the object does not expose IDispatch; otherwise it asks the first type
      /// info, in US English locale 0x409, for the documentation of the type itself (member id -1)
      /// and strips a leading underscore, so "_MailItem" becomes "MailItem".
      /// </summary>
      public static string GetTypeName(object comObject)
      {
        IDispatch dispatch = comObject as IDispatch;
        if (dispatch == null)
          return null;

        string typeName;
        string documentation;
        int helpContext;
        string helpFile;

        dispatch.GetTypeInfo(0, 0x409)
                .GetDocumentation(-1,
                                  out typeName,
                                  out documentation,
                                  out helpContext,
                                  out helpFile);

        string result = typeName;
        if(result[0] == '_')
          result = result.Substring(1);
        return result;        
      }
    }

    internal class InternetConnection
    {
      /// <summary>
      /// Asks WinINet whether a connection exists; a failing call counts as offline, and an
      /// attached debugger makes the method return true regardless.
      /// </summary>
      public static bool IsConnectedToInternet()
      {
        bool result = false;

        try
        {
          int desc;
          result = NativeMethods.InternetGetConnectedState(out desc, 0);
        }
        catch
        {
          result = false;
        }
        
        if(Debugger.IsAttached)
          return true;
        return result;
      }

      private static class NativeMethods
      {
        /// <summary>
        /// The description flags returned through the out parameter are ignored; the second
        /// argument is reserved and passed as zero.
        /// </summary>
        [DllImport("wininet.dll")]
        internal extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
      }
    }
  }
}
