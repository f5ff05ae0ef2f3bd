/*
 * Runs a console demo of the library against a scratch folder. It prints results of expression
 * evaluation, formula lookup and rectangle extraction, then creates a SQLite file, a
 * password-protected zip and a QR image in that folder. The database, zip and QR steps each read
 * back or check what they wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belvelin;
using CaldaRen;

namespace Example
{
    /// <summary>
    /// CaldaRen in use: Example.exe [output folder] (a new temp folder when none is given).
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            // The first argument is used as the output folder unchanged. Without one, a GUID in
            // "N" format (32 hex digits, no dashes) gives a temp subfolder name unique to this
            // run.
            string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "caldaren-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Console.WriteLine("Output folder: " + dir);

            string msg;
            // W and H are supplied as ints for every expression below; msg is reassigned by each
            // call through its out parameter.
            var vars = new Dictionary<string, object> { { "W", 600 }, { "H", 1200 } };
            Console.WriteLine("Calculator ^W*2+H/4 = " + ProdHelper.Calculator("^W*2+H/4", vars, out msg));
            Console.WriteLine("Calculator W>500?abs(-3):0 = " + ProdHelper.Calculator("W>500?abs(-3):0", vars, out msg));
            // The returned value is discarded here; only the message filled in for this
            // expression, which divides by zero, is printed.
            ProdHelper.Calculator("W/0+1", vars, out msg);
            Console.WriteLine("Calculator W/0+1 -> " + msg);

            Console.WriteLine("Formula B over {W:600}{H:1200} with {A:W*2}{B:A+H} = " + Formula.GetFormulaValue("B", "{W:600}{H:1200}", "{A:W*2}{B:A+H}"));

            // Six corners trace an L-shaped outline in the z = 0 plane: a 100 by 100 square minus
            // its 60 by 60 upper-right corner. Only x and y of each returned point are printed.
            var outline = new List<MVector3> { new MVector3(0, 0, 0), new MVector3(100, 0, 0), new MVector3(100, 40, 0), new MVector3(40, 40, 0), new MVector3(40, 100, 0), new MVector3(0, 100, 0) };
            foreach (List<MVector3> rectangle in ComputeFigure.GetRectangle_Variant(outline))
            {
                Console.WriteLine("Rectangle: " + string.Join(" ", rectangle.Select(p => "(" + p.x + "," + p.y + ")")));
            }

            string dbPath = Path.Combine(dir, "example.db");
            // Creates the database file, or truncates an existing one to zero bytes, before the
            // connection is set up.
            File.WriteAllBytes(dbPath, new byte[0]);
            var db = new DbOperate();
            db.InitConnectionSQLite(dbPath, "example", Path.Combine(dir, "db.log"));
            db.ExecuteSQL("CREATE TABLE Plank (Name TEXT, Width REAL)");
            db.ExecuteSQL("INSERT INTO Plank VALUES ('side', 560)");
            Console.WriteLine("SQLite row: " + db.ScalarSQL("SELECT Name || ' ' || Width FROM Plank"));

            string folder = Path.Combine(dir, "files");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "order.txt"), "W=600 H=1200");
            string zip = Path.Combine(dir, "files.zip");
            // The archive is checked twice, with the password it was made with and with a
            // different one, and both results are printed.
            Console.WriteLine("Zip with password: " + ZipOperate.Zip(zip, folder, 6, "secret") + ", valid: " + ZipOperate.ValidZipFile(zip, "secret") + ", wrong password valid: " + ZipOperate.ValidZipFile(zip, "wrong"));

            string qr = Path.Combine(dir, "order-qr.jpg");
            using (var ms = new MemoryStream())
            {
                Console.WriteLine("QR code: " + ConvertQRCode.GetQRCode("ORDER-42 600x1200", ms, 8));
                File.WriteAllBytes(qr, ms.ToArray());
            }
            Console.WriteLine("QR code written: " + qr + " (" + new FileInfo(qr).Length + " bytes)");
        }
    }
}
