/*
 * Keeps one row per spam report in a table named reports, behind a single connection that the
 * constructor opens and that every later call shares. The constructor makes sure the folder, the
 * file and the table exist. AddReport writes a new row, UpdateStatus rewrites the status of every
 * row with a given UID, and GetReports rebuilds userReport objects from rows at or after a given
 * time. All SQL goes through the command helper. closeDatabase must come last, because the other
 * methods need the open connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace SpamBeeOutlookAddin
{
  // the reports sent from this computer, in a SQLite file of the user's application data folder
  internal class userReportsDB
  {
    /// <summary>
    /// Set once by the constructor and set to null by closeDatabase; any query after that fails
    /// inside command.
    /// </summary>
    private SQLiteConnection connection;

    public userReportsDB()
    {
      string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SpamBee");
      Directory.CreateDirectory(folder);
      connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "reports.sqlite"));
      connection.Open();
      // IF NOT EXISTS lets every new instance run this against an existing file. The INSERT
      // without column names and the positional reads in GetReports both depend on this column
      // order.
      using (SQLiteCommand cmd = command("CREATE TABLE IF NOT EXISTS reports (UID TEXT, dateTime INTEGER, sender TEXT, " +
               "subject TEXT, status TEXT, feedbackRequested INTEGER, privacy INTEGER, spamfolder INTEGER)"))
        cmd.ExecuteNonQuery();
    }

    private SQLiteCommand command(string sql, params object[] values)
    {
      SQLiteCommand cmd = connection.CreateCommand();
      cmd.CommandText = sql;
      for (int i = 0; i < values.Length; i++)
        cmd.Parameters.AddWithValue("@p" + i, values[i]);
      return cmd;
    }

    internal void AddReport(userReport report)
    {
      AddinModule.DebugWriteLine("userReportsDB.AddReport - " + report.UID);
      // The time is stored as DateTime.Ticks, so the >= filter and the ORDER BY in GetReports
      // compare plain integers.
      using (SQLiteCommand cmd = command("INSERT INTO reports VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", report.UID,
               report.dateTime.Ticks, report.sender, report.subject, report.status, report.feedbackRequested, report.privacy,
               report.spamfolder))
        cmd.ExecuteNonQuery();
    }

    internal void UpdateStatus(string UID, string status)
    {
      AddinModule.DebugWriteLine("userReportsDB.UpdateStatus - " + UID + " " + status);
      using (SQLiteCommand cmd = command("UPDATE reports SET status = @p0 WHERE UID = @p1", status, UID))
        cmd.ExecuteNonQuery();
    }

    // newest first
    internal List<userReport> GetReports(DateTime since)
    {
      List<userReport> reports = new List<userReport>();
      using (SQLiteCommand cmd = command("SELECT * FROM reports WHERE dateTime >= @p0 ORDER BY dateTime DESC", since.Ticks))
      using (SQLiteDataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
          reports.Add(new userReport(reader[0] as string, new DateTime(reader.GetInt64(1)), reader.GetInt64(5) != 0,
            reader.GetInt64(6) != 0, reader[2] as string, reader[3] as string, null, reader.GetInt64(7) != 0)
          {
            status = reader[4] as string
          });
      }
      return reports;
    }

    internal void closeDatabase()
    {
      // The null-conditional makes a second call do nothing.
      connection?.Close();
      connection = null;
    }
  }
}
