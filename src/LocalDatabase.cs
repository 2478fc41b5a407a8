/*
 * Keeps the app's offline state in four SQLite files under the user's Documents folder, in a
 * subfolder named after the executing assembly: downloaded-video rows and course purchase rows, a
 * viewing report log, downloaded-PDF rows and poll answers. Constructing LocalDatabase creates any
 * missing folder and file and runs CREATE TABLE IF NOT EXISTS for each table from the schema
 * lists, so an instance should exist before query methods run on a fresh machine. Each public
 * method that runs SQL opens its own connection from one of the static connection strings, runs
 * parameterised SQL and closes it, so no connection or transaction is shared between calls.
 * Columns are all text, and callers pass and get back strings, joined strings, lists or counts.
 */
namespace WelneNia
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using WelneNia.Models;
    using static WelneNia.Models.Offline_Download;

    /// <summary>
    /// All data lives in the database files. An instance holds only the five schema lists, and
    /// every path and connection string is static, so several instances work on the same files.
    /// Each new instance re-runs table creation, which leaves existing tables and rows as they are.
    /// </summary>
    public class LocalDatabase
    {
        /// <summary>
        /// Schema for DradeZaOfflineVideos in Data.sqlite, one row per downloaded video. The value
        /// strings go straight into the CREATE TABLE text. SQLite gives varchar(n) text affinity
        /// and does not enforce the length, so a File_Path longer than 2000 characters is still
        /// stored whole. Process holds a status string that two methods compare with 'Processing'.
        /// </summary>
        public List<Table> Tables = new List<Table>
       {
           new Table{
                    Table_Name = "DradeZaOfflineVideos",
                    Attribute = new Dictionary<string, string>
                    {
                        { "User_ID", "varchar(100)" },
                        { "Course_ID", "varchar(20)" },
                        { "Video_ID", "varchar(20)" },
                        { "Vdc_ID", "varchar(50)" },
                        { "Remaining_Time", "varchar(20)" },
                        { "File_Path", "varchar(2000)" },
                        { "File_Name", "varchar(2000)" },
                        { "Quality", "varchar(20)" },
                        { "Expiry_Date", "varchar(20)" },
                        { "Process", "varchar(30)" }
                    }
               }
       };

        /// <summary>
        /// Schema for MycourseData, created in Data.sqlite by the same method as Tables. Dates,
        /// validity and the purchased flag are kept as text exactly as the caller passes them;
        /// nothing here parses them.
        /// </summary>
        public List<Table> Tables2 = new List<Table>
       {
           new Table{
                     Table_Name = "MycourseData",
                    Attribute = new Dictionary<string, string>
                    {
                        { "User_ID", "varchar(20)" },
                        { "Course_ID", "varchar(20)" },
                        { "Expiry_date", "varchar(20)" },
                        { "Purchase_date", "varchar(50)" },
                        { "Validity", "varchar(20)" },
                        { "Is_purchased", "varchar(20)" },
                        { "Title", "varchar(20)" },
                    }
               }
       };

        /// <summary>
        /// Schema for DradeZaOfflineData, the viewing report log in Datavideo.sqlite.
        /// Delete_Offline_Video_Data can delete that whole file, and Create_database rebuilds it
        /// from this list.
        /// </summary>
        public List<Table> Tables1 = new List<Table>
       {
           new Table{
                     Table_Name = "DradeZaOfflineData",
                    Attribute = new Dictionary<string, string>
                    {
                        { "User_ID", "varchar(100)" },
                        { "Course_ID", "varchar(20)" },
                        { "Video_ID", "varchar(20)" },
                        { "View_Time", "varchar(20)" },
                        { "Start_Time", "varchar(20)" },
                        { "End_Time", "varchar(20)" },
                        { "Type", "varchar(20)" },
                        { "Remaining_Time", "varchar(20)" },
                        { "Total_time", "varchar(20)" },
                    }
               }
       };

        /// <summary>
        /// Schema for pdfDownloaddata in Datapdf.sqlite. Column names are mixed case (pdf_id,
        /// file_name). SQLite matches identifiers without regard to case, so SQL naming File_Name
        /// reaches the file_name column.
        /// </summary>
        public List<Table> Tables3 = new List<Table>
       {
           new Table{
                     Table_Name = "pdfDownloaddata",
                    Attribute = new Dictionary<string, string>
                    {
                        { "User_ID", "varchar(100)" },
                        { "Course_ID", "varchar(20)" },
                        { "pdf_id", "varchar(100)" },
                        { "file_name", "varchar(100)" },
                        { "File_Path", "varchar(2000)" },
                        { "Process", "varchar(2000)" },
                    }
               }
       };
        /// <summary>
        /// Schema for PollData in Datapoll.sqlite, declared with TEXT columns. No key or unique
        /// constraint is declared, so the same userId, videoId, pollId and type can appear in more
        /// than one row unless a writer checks first, as SaveOrUpdatePollData does.
        /// </summary>
        public List<Table> Tables4 = new List<Table>
       {
           new Table{
                    Table_Name = "PollData",
                    Attribute = new Dictionary<string, string>
                    {
                        { "userId", "TEXT" },
                        { "videoId", "TEXT" },
                        { "pollId", "TEXT" },
                        { "data", "TEXT" },
                        { "type", "TEXT" },
                        { "statusCode", "TEXT" }
                    }
               }
       };

        /// <summary>
        /// Setup order: Data.sqlite first with its two tables, then Create_database for the report,
        /// PDF and poll files. A failure in any step, such as a Documents folder that cannot be
        /// written, propagates out of the constructor.
        /// </summary>
        public LocalDatabase()
        {
            var dataPath = new FileInfo(DatabaseFilePath);

            // Directory is the parent folder, Documents\<assembly name>. Create makes every
            // missing level so the file can be created below it.
            if (!dataPath.Directory.Exists)
            {
                dataPath.Directory.Create();
            }

            // CreateFile writes an empty database file. Skipping it when the file exists keeps the
            // existing rows. An empty file is a valid database with no tables yet, and the next
            // call fills them in.
            if (!dataPath.Exists)
            {
                System.Data.SQLite.SQLiteConnection.CreateFile(DatabaseFilePath);
            }

            // Opening ConnectionString reaches the file just checked, so both tables land in
            // Data.sqlite.
            Create_Tables_If_Not_Exists();

            Create_database();
        }

        /// <summary>
        /// Prepares the three other files. Only Datavideo.sqlite gets an explicit folder and file
        /// check. Datapdf.sqlite and Datapoll.sqlite are created by the first Open on their
        /// connection strings, in the folder the constructor made. Every statement is IF NOT
        /// EXISTS, so calling this again, as Insert_Offline_report does, changes nothing on files
        /// that are already complete.
        /// </summary>
        private void Create_database()
        {
            // A fresh FileInfo is built on each call, so a file deleted since the constructor ran
            // is seen as missing and recreated.
            var dataPath = new FileInfo(DatabaseFilePath1);

            if (!dataPath.Directory.Exists)
            {
                dataPath.Directory.Create();
            }

            if (!dataPath.Exists)
            {
                System.Data.SQLite.SQLiteConnection.CreateFile(DatabaseFilePath1);
            }

            // Each of these opens its own connection, so each table goes into the file its
            // connection string names rather than into one shared file.
            Create_Tables_If_Not_Exists1();
            Create_Tables3_If_Not_Exists();
            Create_Tables4_If_Not_Exists();
        }

        private void Create_Tables4_If_Not_Exists()
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                foreach (var table in Tables4)
                {
                    // Builds the DDL with string.Join over the name and type pairs instead of a
                    // manual loop. For PollData the text becomes CREATE TABLE IF NOT EXISTS
                    // PollData (userId TEXT,videoId TEXT,pollId TEXT,data TEXT,type
                    // TEXT,statusCode TEXT). Names are spliced into the SQL text rather than
                    // bound, since SQLite parameters cannot stand for identifiers.
                    using (var cmd = new System.Data.SQLite.SQLiteCommand($"CREATE TABLE IF NOT EXISTS {table.Table_Name} ({string.Join(",", table.Attribute.Select(x => x.Key + " " + x.Value))})", con))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                con.Close();
            }
        }

        /// <summary>
        /// Creates both DradeZaOfflineVideos and MycourseData in Data.sqlite. IF NOT EXISTS leaves
        /// an existing table unchanged, so a column added to a list later never reaches a file made
        /// earlier. Inserts naming that column would then fail there.
        /// </summary>
        private void Create_Tables_If_Not_Exists()
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                foreach (var table in Tables)
                {
                    // Starts the statement with the table name from the list. The closing
                    // parenthesis is added only after every column has been appended.
                    var queryString = $"CREATE TABLE IF NOT EXISTS {table.Table_Name} (";
                    for (var i = 0; i < table.Attribute.Count; i++)
                    {
                        // Each entry adds "name type", followed by ", " unless it is the last. For
                        // the ten DradeZaOfflineVideos columns, i = 0 to 8 add a separator and i =
                        // 9 adds none, so the text ends "Expiry_Date varchar(20), Process
                        // varchar(30)".
                        queryString += table.Attribute.ElementAt(i).Key + " " + table.Attribute.ElementAt(i).Value + (i + 1 < table.Attribute.Count ? ", " : "");
                    }
                    queryString += ")";
                    var cmd = new System.Data.SQLite.SQLiteCommand(queryString, con);
                    cmd.ExecuteNonQuery();
                }

                // The second loop writes MycourseData over the same Data.sqlite connection, using
                // the same form of statement as the first loop.
                foreach (var table in Tables2)
                {
                    var queryString = $"CREATE TABLE IF NOT EXISTS {table.Table_Name} (";
                    for (var i = 0; i < table.Attribute.Count; i++)
                    {
                        queryString += table.Attribute.ElementAt(i).Key + " " + table.Attribute.ElementAt(i).Value + (i + 1 < table.Attribute.Count ? ", " : "");
                    }
                    queryString += ")";
                    var cmd = new System.Data.SQLite.SQLiteCommand(queryString, con);
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Same construction for pdfDownloaddata, but against ConnectionString2, so the table goes
        /// to Datapdf.sqlite. Open creates that file if it is missing.
        /// </summary>
        private void Create_Tables3_If_Not_Exists()
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString2))
            {
                con.Open();


                foreach (var table in Tables3)
                {
                    var queryString = $"CREATE TABLE IF NOT EXISTS {table.Table_Name} (";
                    for (var i = 0; i < table.Attribute.Count; i++)
                    {
                        queryString += table.Attribute.ElementAt(i).Key + " " + table.Attribute.ElementAt(i).Value + (i + 1 < table.Attribute.Count ? ", " : "");
                    }
                    queryString += ")";
                    var cmd = new System.Data.SQLite.SQLiteCommand(queryString, con);
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Same construction for DradeZaOfflineData against ConnectionString1, the Datavideo.sqlite
        /// file that Create_database has just checked or created.
        /// </summary>
        private void Create_Tables_If_Not_Exists1()
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString1))
            {
                con.Open();
                foreach (var table in Tables1)
                {
                    var queryString = $"CREATE TABLE IF NOT EXISTS {table.Table_Name} (";
                    for (var i = 0; i < table.Attribute.Count; i++)
                    {
                        queryString += table.Attribute.ElementAt(i).Key + " " + table.Attribute.ElementAt(i).Value + (i + 1 < table.Attribute.Count ? ", " : "");
                    }
                    queryString += ")";
                    var cmd = new System.Data.SQLite.SQLiteCommand(queryString, con);
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
        }


        /// <summary>
        /// Insert offline video details into database
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Video_ID"></param>
        /// <param name="Vdc_Id"></param>
        /// <param name="Remaining_Time"></param>
        /// <param name="File_Path"></param>
        /// <param name="FileName"></param>
        public void Insert_Offline_Video(string User_Id, string Course_ID, string Video_ID, string Vdc_Id, string Remaining_Time, string File_Path, string FileName, string quality, string expirydate, string Process)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                // The single INSERT runs inside a transaction. On failure it is rolled back before
                // the exception reaches the caller; on success Commit makes the row durable before
                // the connection closes.
                using (var transaction = con.BeginTransaction())
                {
                    try
                    {
                        // INSERT Into DradeZaOfflineVideos
                        System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("INSERT INTO DradeZaOfflineVideos (User_ID, Course_ID, Video_ID, Vdc_ID, Remaining_Time, File_Path, File_Name, Quality, Expiry_Date,Process) VALUES (@User_Id, @Course_ID, @Video_ID, @Vdc_Id, @Remaining_Time, @File_Path, @FileName, @Quality, @Expiry_Date,@Process)", con);

                        // Parameter names must match the placeholders in the SQL text, and
                        // @FileName feeds the File_Name column. Nothing checks for an existing row
                        // with the same user, course and video, so calling this twice stores two
                        // rows. Update_Offline_Video returning false is the sign that no such row
                        // exists yet.
                        cmd.Parameters.AddWithValue("@User_Id", User_Id);
                        cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                        cmd.Parameters.AddWithValue("@Video_ID", Video_ID);
                        cmd.Parameters.AddWithValue("@Vdc_Id", Vdc_Id);
                        cmd.Parameters.AddWithValue("@Remaining_Time", Remaining_Time);
                        cmd.Parameters.AddWithValue("@File_Path", File_Path);
                        cmd.Parameters.AddWithValue("@FileName", FileName);
                        cmd.Parameters.AddWithValue("@Quality",quality);
                        cmd.Parameters.AddWithValue("@Expiry_Date", expirydate);
                        cmd.Parameters.AddWithValue("@Process", Process);
                        cmd.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A bare throw keeps the original stack, so the caller sees the SQLite
                        // exception itself after the rollback.
                        transaction.Rollback();
                        throw;
                    }
                }
                con.Close();
            }
        }

        /// <summary>
        /// Insert offline pdf details into database
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="pdf_id"></param>
        /// <param name="File_Path"></param>
        /// <param name="FileName"></param>
        /// <param name="Process"></param>
        public void Insert_Offline_Pdf(string User_Id, string Course_ID, string pdf_id, string File_Path, string FileName,string Process)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString2))
            {
                con.Open();

                using (var transaction = con.BeginTransaction())
                {
                    try
                    {                    // INSERT Into pdfDownloaddata
                        // The SQL names File_Name while the schema declares file_name. SQLite
                        // resolves both to the same column.
                        System.Data.SQLite.SQLiteCommand cmd2 = new System.Data.SQLite.SQLiteCommand("INSERT INTO pdfDownloaddata (User_ID, Course_ID, pdf_id,File_Path, File_Name,Process) VALUES (@User_Id, @Course_ID, @pdf_id,@File_Path, @FileName,@Process)", con);

                        cmd2.Parameters.AddWithValue("@User_Id", User_Id);
                        cmd2.Parameters.AddWithValue("@Course_ID", Course_ID);
                        cmd2.Parameters.AddWithValue("@pdf_id", pdf_id);
                        cmd2.Parameters.AddWithValue("@File_Path", File_Path);
                        cmd2.Parameters.AddWithValue("@FileName", FileName);
                        cmd2.Parameters.AddWithValue("@Process", Process);
                        cmd2.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The full exception text is shown in a WPF message box before the
                        // rollback and rethrow, so a failed PDF insert both interrupts the user
                        // and still reaches the caller. The box is modal, so the rollback waits
                        // until the user closes it.
                        MessageBox.Show(ex.ToString());
                        transaction.Rollback();
                        throw;
                    }
                }
                con.Close();
            }
        }

        /// <summary>
        /// Update offline video details in database
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Video_ID"></param>
        /// <param name="Vdc_Id"></param>
        /// <param name="Remaining_Time"></param>
        /// <param name="File_Path"></param>
        /// <param name="FileName"></param>
        public bool Update_Offline_Video(string User_Id, string Course_ID, string Video_ID, string Vdc_Id, string Remaining_Time, string File_Path, string FileName, string quality, string expirydate, string Process)
        {
            // Rewrites every column of the rows that match user, course and video. The three match
            // columns are set to the values they are matched on, so they stay the same. Vdc_ID is
            // written but is not part of the match.
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();

                using (var transaction = con.BeginTransaction())
                {
                    try
                    {
                        // UPDATE DradeZaOfflineVideos
                        var cmd = new System.Data.SQLite.SQLiteCommand("UPDATE DradeZaOfflineVideos SET User_ID = @User_Id, Course_ID = @Course_ID, Video_ID = @Video_ID, Vdc_ID = @Vdc_Id, Remaining_Time = @Remaining_Time, File_Path = @File_Path, File_Name = @FileName, Quality = @Quality, Expiry_Date = @Expiry_Date, Process = @Process WHERE User_ID = @User_Id AND Course_ID = @Course_ID AND Video_ID = @Video_ID", con);

                        cmd.Parameters.AddWithValue("@User_Id", User_Id);
                        cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                        cmd.Parameters.AddWithValue("@Video_ID", Video_ID);
                        cmd.Parameters.AddWithValue("@Vdc_Id", Vdc_Id);
                        cmd.Parameters.AddWithValue("@Remaining_Time", Remaining_Time);
                        cmd.Parameters.AddWithValue("@File_Path", File_Path);
                        cmd.Parameters.AddWithValue("@FileName", FileName);
                        cmd.Parameters.AddWithValue("@Quality", quality);
                        cmd.Parameters.AddWithValue("@Expiry_Date", expirydate);
                        cmd.Parameters.AddWithValue("@Process", Process);

                        // ExecuteNonQuery returns the number of rows changed. Commit runs before
                        // the check, so a zero-row update is still committed, and it changes
                        // nothing. If duplicate rows share the key, all of them are rewritten and
                        // result exceeds 1, which still reads as true.
                        int result = cmd.ExecuteNonQuery();
                        transaction.Commit();

                        // Returning from inside both using blocks still disposes the transaction
                        // and the connection on the way out. The transaction is already committed
                        // by then, so disposing it does not undo the update.
                        if (result != 0)
                        {
                            return true; // Data was successfully updated
                        }
                        else
                        {
                            return false; // No rows were affected; data wasn't found
                        }
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Update offline pdf details into database
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="File_Path"></param>
        /// <param name="FileName"></param>
        public bool Update_Offline_Pdf(string User_Id, string Course_ID, string File_Path, string FileName, string Process,string pdf_Id)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString2))
            {
                con.Open();

                using (var transaction = con.BeginTransaction())
                {
                    try
                    {                    // UPDATE pdfDownloaddata
                        // Matches user, course and pdf_id, and sets those three to their own
                        // values, so the changed data is File_Path, File_Name and Process. The
                        // argument order differs from Insert_Offline_Pdf: here pdf_Id comes last.
                        var cmd2 = new System.Data.SQLite.SQLiteCommand("UPDATE pdfDownloaddata SET User_ID = @User_Id, Course_ID = @Course_ID, File_Path = @File_Path, pdf_id = @pdf_id, File_Name = @FileName, Process = @Process WHERE User_ID = @User_Id AND Course_ID = @Course_ID AND pdf_id = @pdf_id", con);

                        cmd2.Parameters.AddWithValue("@User_Id", User_Id);
                        cmd2.Parameters.AddWithValue("@Course_ID", Course_ID);
                        cmd2.Parameters.AddWithValue("@File_Path", File_Path);
                        cmd2.Parameters.AddWithValue("@pdf_id", pdf_Id);
                        cmd2.Parameters.AddWithValue("@FileName", FileName);
                        cmd2.Parameters.AddWithValue("@Process", Process);
                        int result = cmd2.ExecuteNonQuery();
                        transaction.Commit();

                        if (result != 0)
                        {
                            return true; // Data was successfully updated
                        }
                        else
                        {
                            return false; // No rows were affected; data wasn't found
                        }
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a MycourseData row with no transaction and no duplicate check. IfLibraryDataExist
        /// matches on the same user and course pair and can be called first.
        /// </summary>
        public void Insert_Course_Data(string User_Id, string Course_ID, string Expiry_date, string Purchase_date, string Validity, string Is_purchased, string Title)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();

                // The two string pieces are joined with the space at the end of the first, so the
                // SQL stays valid.
                System.Data.SQLite.SQLiteCommand cmd3 = new System.Data.SQLite.SQLiteCommand("INSERT INTO MycourseData (User_ID, Course_ID, Expiry_date, Purchase_date, Validity, Is_purchased, Title) " +
                    "VALUES(@User_Id, @Course_ID, @Expiry_date, @Purchase_date, @Validity, @Is_purchased, @Title)", con);
                cmd3.Parameters.AddWithValue("@User_Id", User_Id);
                cmd3.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd3.Parameters.AddWithValue("@Expiry_date", Expiry_date);
                cmd3.Parameters.AddWithValue("@Purchase_date", Purchase_date);
                cmd3.Parameters.AddWithValue("@Validity", Validity);
                cmd3.Parameters.AddWithValue("@Is_purchased", Is_purchased);
                cmd3.Parameters.AddWithValue("@Title", Title);

                cmd3.ExecuteNonQuery();

                con.Close();
            }
        }

        /// <summary>
        /// Inserted local download videos user data
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="VideoID"></param>
        /// <param name="View_Time"></param>
        /// <param name="Start_Time"></param>
        /// <param name="End_Time"></param>
        /// <param name="Type"></param>
        /// <param name="Remaining_Time"></param>
        /// <param name="Total_Time"></param>
        public void Insert_Offline_report(string User_Id, string Course_ID, string VideoID, string View_Time, string Start_Time, string End_Time, string Type, string Remaining_Time, string Total_Time)
        {
            // Runs first because Delete_Offline_Video_Data may have removed Datavideo.sqlite. This
            // recreates the file and DradeZaOfflineData, and checks the PDF and poll tables, so
            // the insert below finds its table. It opens three connections before the insert opens
            // its own.
            Create_database();
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString1))
            {
                con.Open();

                // No transaction is used; the single INSERT runs in autocommit mode. Every call
                // adds a new row, so the table grows as a log of viewing events rather than
                // holding one row per video.
                System.Data.SQLite.SQLiteCommand cmd1 = new System.Data.SQLite.SQLiteCommand("INSERT INTO DradeZaOfflineData (User_ID, Course_ID, Video_ID, View_Time, Start_Time, End_Time, Type, Remaining_Time,Total_time)" +
                    " VALUES(@User_Id,@Course_ID,@VideoID,@View_Time,@Start_Time,@End_Time,@Type,@Remaining_Time,@Total_Time)", con);

                cmd1.Parameters.AddWithValue("@User_Id", User_Id);
                cmd1.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd1.Parameters.AddWithValue("@VideoID", VideoID);
                cmd1.Parameters.AddWithValue("@View_Time", View_Time);
                cmd1.Parameters.AddWithValue("@Start_Time", Start_Time);
                cmd1.Parameters.AddWithValue("@End_Time", End_Time);
                cmd1.Parameters.AddWithValue("@Type", Type);
                cmd1.Parameters.AddWithValue("@Remaining_Time", Remaining_Time);
                cmd1.Parameters.AddWithValue("@Total_Time", Total_Time);

                cmd1.ExecuteNonQuery();

                con.Close();
            }
        }

        public bool IfLibraryDataExist(string User_Id, string Course_ID)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                try
                {
                    System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("SELECT EXISTS (SELECT * FROM MycourseData WHERE User_ID = @User_Id AND Course_ID = @Course_Id)", con);
                    cmd.Parameters.AddWithValue("@User_Id", User_Id);
                    cmd.Parameters.AddWithValue("@Course_Id", Course_ID);

                    // SELECT EXISTS yields 1 or 0, and Convert.ToInt32 turns that into an int. Any
                    // error, such as a missing table or a locked file, is caught below and
                    // reported as false, the same result as having no row.
                    int exists = Convert.ToInt32(cmd.ExecuteScalar());

                    con.Close();
                    return exists == 1; // Convert the result to a boolean value
                }
                catch (Exception)
                {

                    return false;
                }
            }
        }

        /// <summary>
        /// Update Offline Video Watched Time
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Subject_ID"></param>
        /// <param name="Topic_Id"></param>
        /// <param name="Video_ID"></param>
        /// <param name="Remaining_Time"></param>
        
        public void Update_Offline_Video(string User_Id, string Course_ID, string Subject_ID, string Topic_Id, string Video_ID, string Remaining_Time)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();

                // Only Remaining_Time changes. Subject_ID is matched against the Video_ID column
                // and Topic_Id against Vdc_ID, so callers pass the video and Vdc identifiers in
                // those two positions. If nothing matches, no row changes and nothing reports it.
                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("Update DradeZaOfflineVideos SET Remaining_Time = @Remaining_Time WHERE User_ID = @User_Id AND Course_ID = @Course_ID AND Video_ID = @Subject_ID AND Vdc_ID = @Topic_Id", con);
                cmd.Parameters.AddWithValue("@Remaining_Time", Remaining_Time);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd.Parameters.AddWithValue("@Subject_ID", Subject_ID);
                cmd.Parameters.AddWithValue("@Topic_Id", Topic_Id);

                cmd.ExecuteNonQuery();

                con.Close();
            }
        }

        /// <summary>
        /// Get offline pdf details.
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Pdf_ID"></param>
        /// <returns></returns>
        public string Get_Pdf_data(string User_Id,string Course_ID,string Pdf_ID)
        {
            // The result stays empty when no row matches, so an empty string means no PDF row
            // exists for that user, course and pdf_id.
            string datacount = "";
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString2))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT File_Path, pdf_id FROM pdfDownloaddata WHERE User_ID= @User_Id AND Course_ID= @Course_ID AND pdf_id= @Pdf_ID ", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd.Parameters.AddWithValue("@Pdf_ID", Pdf_ID);
                var result = cmd.ExecuteReader();

                if (result != null)
                    while (result.Read())
                    {
                        // Each matching row appends "path|id" with no separator between rows. One
                        // row gives, for example, "a.pdf|17", but two rows run together as
                        // "a.pdf|17b.pdf|17". Splitting on '|' therefore gives clean fields only
                        // when at most one row matches.
                        datacount = datacount + result["File_Path"]?.ToString() + "|" + result["Pdf_ID"]?.ToString();
                    }
                con.Close();
            }
            return datacount;
        }

        /// <summary>
        /// Get offline video details.
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Video_ID"></param>
        /// <param name="Vdc_ID"></param>
        /// <returns></returns>
        public string Get_Offline_Video_File_Path_And_Remaining_Time(string User_Id, string Course_ID, string Video_ID, string Vdc_ID)
        {
            string datacount = "";
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT File_Path, Remaining_Time,Process FROM DradeZaOfflineVideos WHERE User_ID= @User_Id AND Course_ID= @Course_ID AND Video_ID= @Video_ID AND Vdc_ID= @Vdc_ID ", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd.Parameters.AddWithValue("@Video_ID", Video_ID);
                cmd.Parameters.AddWithValue("@Vdc_ID", Vdc_ID);
                var result = cmd.ExecuteReader();

                if (result != null)
                    while (result.Read())
                    {
                        // Row fields are joined as path|remaining|process. A row with File_Path
                        // v.mp4, Remaining_Time 120 and Process Done gives "v.mp4|120|Done". An
                        // empty string means no row matched user, course, video and Vdc_ID. A
                        // second matching row would be appended straight after the first.
                        datacount = datacount + result["File_Path"]?.ToString() + "|" + result["Remaining_Time"]?.ToString() + "|" + result["Process"]?.ToString();
                    }
                con.Close();
            }
            return datacount;
        }

        /// <summary>
        /// Get Offline Videos count.
        /// </summary>
        /// <param name="User_Id"></param>
        /// <returns></returns>
        public int Get_Offline_Video_Count_By_User_ID(string User_Id)
        {
            int datacount = 0;
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DradeZaOfflineVideos WHERE User_ID= @User_Id", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                // The value is the reader's StepCount, read right after ExecuteReader with no Read
                // loop. The reader is disposed before the connection closes.
                using (var reader = cmd.ExecuteReader())
                    datacount = reader.StepCount;
                con.Close();
            }

            return datacount;
        }

    
        public int Get_Offline_Video_Count_By_Underprocessing_User_ID(string User_Id, string value)
        {
            int datacount = 0;
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                // Counts this user's DradeZaOfflineVideos rows whose Process is exactly
                // 'Processing', the same rows that Delete_OfflineIncomlete_Video_File removes.
                // SQLite compares text case-sensitively by default, so a row marked 'processing'
                // is not counted.
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DradeZaOfflineVideos WHERE User_ID = @User_Id AND Process = 'Processing'", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                using (var reader = cmd.ExecuteReader())
                    datacount = reader.StepCount;
                con.Close();
            }

            return datacount;
        }

        public int Get_Course_Data(string course_id)
        {
            int datacount = 0;
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                // The argument is bound to @User_Id and compared with the User_ID column. The
                // result is the reader's StepCount, as in the count methods above.
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM MycourseData WHERE User_ID= @User_Id", con);
                cmd.Parameters.AddWithValue("@User_Id", course_id);
                using (var reader = cmd.ExecuteReader())
                    datacount = reader.StepCount;
                con.Close();
            }

            return datacount;
        }

        /// <summary>
        /// Reads every DradeZaOfflineVideos row for the user into Offline_Video_Info objects.
        /// User_Id comes from the argument rather than the row, Stream_Id repeats Video_ID, and
        /// Validity carries Remaining_Time. A NULL column becomes an empty string, since
        /// DBNull.ToString() returns "".
        /// </summary>
        public List<Offline_Video_Info> Get_Offline_Video_List_By_User_ID(string User_Id)
        {
            var offlineVideoInfos = new List<Offline_Video_Info>();
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DradeZaOfflineVideos WHERE User_ID= @User_Id", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                var result = cmd.ExecuteReader();
                // Any error while reading, such as a column missing from a file created before
                // that column was listed, is swallowed and the rows built so far are returned. A
                // short or empty list therefore does not prove that the table holds fewer rows.
                try
                {
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            var item = new Offline_Video_Info
                            {
                                User_Id = User_Id,
                                Course_Id = result["Course_ID"].ToString(),
                                Video_Id = result["Video_ID"].ToString(),
                                Vdc_ID = result["Vdc_ID"].ToString(),
                                Stream_Id = result["Video_ID"].ToString(),
                                Validity = result["Remaining_Time"].ToString(),
                                File_Path = result["File_Path"].ToString(),
                                File_Name = result["File_Name"].ToString(),
                                Quality = result["Quality"].ToString(),
                                Expiry_Date = result["Expiry_Date"].ToString(),
                                Process = result["Process"].ToString()
                            };
                            offlineVideoInfos.Add(item);
                        }
                    }

                }
                catch (Exception ex)
                {

                }

                con.Close();
            }
            return offlineVideoInfos;
        }

        /// <summary>
        /// PDF counterpart of the video list. It reads pdfDownloaddata from Datapdf.sqlite, and
        /// errors while reading are swallowed in the same way.
        /// </summary>
        public List<Offline_Pdf_Info> Get_Offline_Pdf_List(string User_Id)
        {
            var offlinepdfInfos = new List<Offline_Pdf_Info>();
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString2))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM pdfDownloaddata WHERE User_ID= @User_Id", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                var result = cmd.ExecuteReader();
                try
                {
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            var item = new Offline_Pdf_Info
                            {
                                User_Id = User_Id,
                                Course_Id = result["Course_ID"].ToString(),
                                Pdf_Id = result["pdf_id"].ToString(),
                                File_Path = result["File_Path"].ToString(),
                                File_Name = result["File_Name"].ToString(),
                                Process = result["Process"].ToString()
                            };
                            offlinepdfInfos.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                con.Close();
            }
            return offlinepdfInfos;
        }

        /// <summary>
        /// Returns every MycourseData row for a course across all users. Unlike the per-user lists
        /// above, User_Id here is read from each row.
        /// </summary>
        public List<course_data_list> Get_Course_id_with_course_id(string course_Id)
        {
            var offlinepdfInfos = new List<course_data_list>();
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM MycourseData WHERE Course_Id= @Course_Id", con);
                cmd.Parameters.AddWithValue("@Course_Id", course_Id);
                var result = cmd.ExecuteReader();
                try
                {
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            var item = new course_data_list
                            {
                                User_Id = result["User_Id"].ToString(),
                                Course_Id = result["Course_ID"].ToString(),
                                Expiry_date = result["Expiry_date"].ToString(),
                                Purchase_date = result["Purchase_date"].ToString(),
                                Validity = result["Validity"].ToString(),
                                Is_purchased = result["Is_purchased"].ToString(),
                                Title = result["Title"].ToString()
                            };
                            offlinepdfInfos.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                con.Close();
            }
            return offlinepdfInfos;
        }


        /// <summary>
        /// Get Offline User Log Data
        /// </summary>
        /// <param name="User_Id"></param>
        /// <returns></returns>
        public List<Offline_Data> Get_Offline_Data_List_By_User_ID(string User_Id)
        {
            var offlinedata = new List<Offline_Data>();
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString1))
            {
                con.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DradeZaOfflineData WHERE User_ID= @User_Id", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                // ExecuteReader runs before the try block. If Datavideo.sqlite was deleted and not
                // yet rebuilt, Open creates an empty file without the table, the SELECT fails
                // here, and the exception reaches the caller instead of yielding an empty list.
                var result = cmd.ExecuteReader();

                try
                {
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            var item = new Offline_Data
                            {
                                User_Id = User_Id,
                                Course_Id = result["Course_ID"].ToString(),
                                Video_Id = result["Video_ID"].ToString(),
                                viewtime = result["View_Time"].ToString(),
                                starttime = result["Start_Time"].ToString(),
                                endtime = result["End_Time"].ToString(),
                                type = result["Type"].ToString(),
                                Validity = result["Remaining_Time"].ToString(),
                                total = result["Total_time"].ToString()
                            };
                            offlinedata.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                con.Close();
            }
            return offlinedata;
        }

        /// <summary>
        /// Deletes the whole Datavideo.sqlite file, which removes the DradeZaOfflineData report
        /// rows of every user. Video rows in Data.sqlite stay. User_ID takes no part. All failures
        /// are swallowed, so the caller gets no sign that the file remained.
        /// </summary>
        public void Delete_Offline_Video_Data(string User_ID)
        {
            try
            {
                var file = new FileInfo(DatabaseFilePath1);

                try
                {
                    if (file.Exists)
                    {
                        // This connection is constructed and closed without ever being opened.
                        var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + DatabaseFilePath1 + ";");
                        conn.Close();
                        // Collecting and then waiting for finalizers lets SQLite connections that
                        // were dropped without disposal release their handles on the file.
                        // Otherwise those handles can make Delete fail because the file is still
                        // in use.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        file.Delete();
                    }
                }
                catch (Exception ex)
                {
                    // A failed first attempt is retried once right away. If the retry also throws,
                    // the outer catch hides it.
                    file.Delete();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Delete offline video entry.
        /// </summary>
        /// <param name="User_Id"></param>
        /// <param name="Course_ID"></param>
        /// <param name="Video_ID"></param>
        /// <param name="Vdc_ID"></param>
        /// <returns></returns>
        public bool Delete_Offline_Video_File(string User_Id, string Course_ID, string Video_ID, string Vdc_ID)
        {
            var result_status = false;
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                // Matches user, course and video only, so every Vdc_ID variant of that video is
                // removed together. The result is true when at least one row was deleted. Only the
                // row goes; the downloaded file on disk is not touched here.
                var cmd = new System.Data.SQLite.SQLiteCommand("DELETE FROM DradeZaOfflineVideos WHERE User_ID = @User_Id AND Course_ID = @Course_ID AND Video_ID = @Video_ID", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                cmd.Parameters.AddWithValue("@Course_ID", Course_ID);
                cmd.Parameters.AddWithValue("@Video_ID", Video_ID);
                result_status = cmd.ExecuteNonQuery() > 0;
                con.Close();
            }

            return result_status;
        }

        public bool Delete_OfflineIncomlete_Video_File(string User_Id,string value)
        {
            var result_status = false;
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                con.Open();
                // Removes this user's rows whose Process is 'Processing', the same rows counted by
                // Get_Offline_Video_Count_By_Underprocessing_User_ID. The result is true when any
                // row was deleted.
                var cmd = new System.Data.SQLite.SQLiteCommand("Delete FROM DradeZaOfflineVideos  WHERE User_ID = @User_Id AND Process = 'Processing'", con);
                cmd.Parameters.AddWithValue("@User_Id", User_Id);
                result_status = cmd.ExecuteNonQuery() > 0;
                con.Close();
            }

            return result_status;
        }

        /// <summary>
        /// Inserts the poll data
        /// </summary>
        public void InsertPollData(PollDataLocal pollData)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                // Adds a row without checking for an existing one. IsPollAlreadySaved can be
                // called first, or SaveOrUpdatePollData used instead, to keep one row per key. The
                // verbatim string keeps its line breaks and indentation, and SQLite reads them as
                // whitespace.
                using (var cmd = new System.Data.SQLite.SQLiteCommand(@"
            INSERT INTO PollData (userId, videoId, pollId, data, type,statusCode) 
            VALUES (@userId, @videoId, @pollId, @data, @type,@statusCode);", con))
                {
                    cmd.Parameters.AddWithValue("@userId", pollData.UserId);
                    cmd.Parameters.AddWithValue("@videoId", pollData.VideoId);
                    cmd.Parameters.AddWithValue("@pollId", pollData.PollId);
                    cmd.Parameters.AddWithValue("@data", pollData.Data);
                    cmd.Parameters.AddWithValue("@type", pollData.Type);
                    cmd.Parameters.AddWithValue("@statusCode", pollData.statusCode);
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Check if the poll with the given userId, videoId, and pollId is already saved in the database
        /// </summary>
        public bool IsPollAlreadySaved(string userId, string videoId, string pollId, string type)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM PollData WHERE userId = @userId AND videoId = @videoId AND pollId = @pollId AND type = @type", con))
                {
                    cmd.Parameters.AddWithValue("@userId", userId);
                    cmd.Parameters.AddWithValue("@videoId", videoId);
                    cmd.Parameters.AddWithValue("@pollId", pollId);
                    cmd.Parameters.AddWithValue("@type", type);
                    // COUNT(*) comes back boxed as a long, so the cast must be to long; unboxing
                    // it straight to int would throw InvalidCastException. type is part of the
                    // key, so the same poll saved under two types is counted separately.
                    return (long)cmd.ExecuteScalar() > 0;
                }
            }
        }

        /// <summary>
        /// Get the data for a specific poll by its userId, videoId, and pollId
        /// </summary>
        public PollDataLocal GetPollData(string userId, string videoId, string pollId, string type)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                // SQLite resolves UserId, VideoId and PollId to the userId, videoId and pollId
                // columns, because identifiers are case-insensitive.
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM PollData WHERE UserId = @userId AND VideoId = @videoId AND PollId = @pollId AND type = @type", con))
                {
                    cmd.Parameters.AddWithValue("@userId", userId);
                    cmd.Parameters.AddWithValue("@videoId", videoId);
                    cmd.Parameters.AddWithValue("@pollId", pollId);
                    cmd.Parameters.AddWithValue("@type", type);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Only the first matching row is used, even when duplicates exist.
                            // statusCode is not read, so the returned object keeps its default
                            // value for it.
                            return new PollDataLocal
                            {
                                UserId = reader["UserId"].ToString(),
                                VideoId = reader["VideoId"].ToString(),
                                PollId = reader["PollId"].ToString(),
                                Data = reader["Data"].ToString(),
                                Type = reader["Type"].ToString(),
                            };
                        }
                    }
                }
            }
            return null; // Return null if no data is found
        }

        /// <summary>
        /// An upsert keyed on user, video, poll and type. A count decides between UPDATE and INSERT
        /// on the same connection, and the check and the write are separate statements with no
        /// transaction around them.
        /// </summary>
        public void SaveOrUpdatePollData(string userId, string videoId, string pollId, string data, string type, string statusCode)
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM PollData WHERE UserId = @userId AND VideoId = @videoId AND PollId = @pollId AND Type = @type", con))
                {
                    cmd.Parameters.AddWithValue("@userId", userId);
                    cmd.Parameters.AddWithValue("@videoId", videoId);
                    cmd.Parameters.AddWithValue("@pollId", pollId);
                    cmd.Parameters.AddWithValue("@type", type);

                    // For a new key, count is 0 and the INSERT branch runs. A second call with the
                    // same four values finds 1 and replaces data and statusCode instead of adding
                    // a row. If InsertPollData already left duplicates, count is above 1 and the
                    // UPDATE rewrites all of them.
                    long count = (long)cmd.ExecuteScalar();

                    if (count > 0)
                    {
                        // Update existing data
                        using (var updateCmd = new System.Data.SQLite.SQLiteCommand("UPDATE PollData SET Data = @data, StatusCode = @statusCode WHERE UserId = @userId AND VideoId = @videoId AND PollId = @pollId AND Type = @type", con))
                        {
                            updateCmd.Parameters.AddWithValue("@data", data);
                            updateCmd.Parameters.AddWithValue("@statusCode", statusCode); // Update both Data and StatusCode
                            updateCmd.Parameters.AddWithValue("@userId", userId);
                            updateCmd.Parameters.AddWithValue("@videoId", videoId);
                            updateCmd.Parameters.AddWithValue("@pollId", pollId);
                            updateCmd.Parameters.AddWithValue("@type", type);
                            updateCmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // Insert new data
                        using (var insertCmd = new System.Data.SQLite.SQLiteCommand("INSERT INTO PollData (UserId, VideoId, PollId, Data, Type, StatusCode) VALUES (@userId, @videoId, @pollId, @data, @type, @statusCode)", con))
                        {
                            insertCmd.Parameters.AddWithValue("@userId", userId);
                            insertCmd.Parameters.AddWithValue("@videoId", videoId);
                            insertCmd.Parameters.AddWithValue("@pollId", pollId);
                            insertCmd.Parameters.AddWithValue("@data", data);
                            insertCmd.Parameters.AddWithValue("@type", type);
                            insertCmd.Parameters.AddWithValue("@statusCode", statusCode); // Insert statusCode as well
                            insertCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empties PollData for every user. The table and the Datapoll.sqlite file remain.
        /// </summary>
        public void ClearPollData()
        {
            using (var con = new System.Data.SQLite.SQLiteConnection(ConnectionString4))
            {
                con.Open();
                using (var cmd = new System.Data.SQLite.SQLiteCommand("DELETE FROM PollData", con))
                {
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
        }
        /// <summary>
        /// The paths are built once, when the class is first used, from the Documents folder and
        /// the executing assembly's name; an assembly named WelneNia gives
        /// Documents\WelneNia\Data.sqlite. They must stay above the connection strings. Static
        /// initializers run in textual order, and a path read before its own initializer is null,
        /// which would leave a connection string of "Data Source=;Version=3;".
        /// </summary>
        private static string DatabaseFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" +
        Assembly.GetExecutingAssembly().GetName().Name + "\\Data.sqlite";
        private static string DatabaseFilePath1 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" +
        Assembly.GetExecutingAssembly().GetName().Name + "\\Datavideo.sqlite";
        private static string DatabaseFilePath2 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" +
        Assembly.GetExecutingAssembly().GetName().Name + "\\Datapdf.sqlite";
        private static string DatabaseFilePath3 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" +
        Assembly.GetExecutingAssembly().GetName().Name + "\\Datapoll.sqlite";

        /// <summary>
        /// Data.sqlite holds DradeZaOfflineVideos and MycourseData. ConnectionString1 opens
        /// Datavideo.sqlite with DradeZaOfflineData, ConnectionString2 opens Datapdf.sqlite with
        /// pdfDownloaddata, and ConnectionString4 opens DatabaseFilePath3, Datapoll.sqlite, with
        /// PollData. A table reached through the wrong string is reported as missing.
        /// </summary>
        private static string ConnectionString = "Data Source=" + DatabaseFilePath + ";Version=3;";
        /// <summary>
        /// Version=3 selects the SQLite 3 file format. No other options are set, so opening a
        /// missing file creates it.
        /// </summary>
        private static string ConnectionString1 = "Data Source=" + DatabaseFilePath1 + ";Version=3;";
        private static string ConnectionString2 = "Data Source=" + DatabaseFilePath2 + ";Version=3;";
        private static string ConnectionString4 = "Data Source=" + DatabaseFilePath3 + ";Version=3;";

        /// <summary>
        /// Describes one table for the CREATE TABLE builders: a table name plus a map from each
        /// column name to its SQL type text.
        /// </summary>
        public class Table
        {
            public string Table_Name
            {
                get; set;
            }

            /// <summary>
            /// Keys are column names and values are the type clauses. Both are written into the SQL
            /// verbatim, and the builders list the columns in the dictionary's enumeration order.
            /// </summary>
            public Dictionary<string, string> Attribute
            {
                get; set;
            }
        }
    }
}
