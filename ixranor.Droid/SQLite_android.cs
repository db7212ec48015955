using System;
using SQLite;
using Xamarin.Forms;
using System.IO;

namespace ixranor.Droid
{
    public class SQLite_android : ILocalDataBase
    {
        public SQLiteConnection GetConnection()
        {
            var fileName = "Assistidos.db3";
            try
            {
               
                string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string path = System.IO.Path.Combine(folderPath, fileName);
                // The file sits in the app's personal folder; DateTime values are stored as ticks.
                return new SQLiteConnection(path, storeDateTimeAsTicks: true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Callers get null when opening the connection throws; the cause is written to the log.
            return null;
        }
    }
}
