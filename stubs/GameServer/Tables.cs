// Plain stand-in of the game's server: the few game-table values the server's answers depend on (prices, times,
// rewards), read from the same tables folder it zips for the client: StructureInfos.xml, Items.xml, QuestTable.xml (attribute rows) and the
// SpreadsheetML sheets (first row = column names).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace StandInServer
{
    public class Tables
    {
        readonly string folder;
        readonly Dictionary<string, List<Dictionary<string, string>>> cache = new Dictionary<string, List<Dictionary<string, string>>>();

        public Tables(string folder) { this.folder = folder; }

        // <Data><StructureInfos><StructureInfo Index=.. Price=.. Cash=.. BuildTime=.. .../> row by Index.
        public Dictionary<string, string> Structure(int index)
        {
            return Rows("StructureInfos.xml", null).FirstOrDefault(r => Int(r, "Index") == index);
        }

        // <Data><Items><Item Index=.. Category=.. Overlap=.. .../> row by Index.
        public Dictionary<string, string> Item(int index)
        {
            return Rows("Items.xml", null).FirstOrDefault(r => Int(r, "Index") == index);
        }

        // <Data><Equipments><Equipment Index=.. Part=.. .../> row by Index.
        public Dictionary<string, string> Equipment(int index)
        {
            return Rows("Equipments.xml", null).FirstOrDefault(r => Int(r, "Index") == index);
        }

        // A row of an attribute table (StructureInfos.xml, Items.xml) by its KeyString.
        public Dictionary<string, string> ByKey(string file, string key)
        {
            return Rows(file, null).FirstOrDefault(r => r.ContainsKey("KeyString") && r["KeyString"] == key);
        }

        // <Data><QuestTables><QuestTable RefID=.. Exp=.. Gold=.. .../> row by RefID.
        public Dictionary<string, string> Quest(int refId)
        {
            return Rows("QuestTable.xml", null).FirstOrDefault(r => Int(r, "RefID") == refId);
        }

        // A row of a SpreadsheetML sheet whose column "Index" (or the column named) equals index.
        public Dictionary<string, string> Row(string file, string sheet, int index, string column = "Index")
        {
            return Rows(file, sheet).FirstOrDefault(r => Int(r, column) == index);
        }

        // Every row of a SpreadsheetML sheet.
        public IEnumerable<Dictionary<string, string>> Sheet(string file, string sheet) { return Rows(file, sheet); }

        // Every row of an attribute-row file (<Data><Plural><Item .../>).
        public IEnumerable<Dictionary<string, string>> List(string file) { return Rows(file, null); }

        public static int Int(Dictionary<string, string> row, string column)
        {
            string v;
            double d;
            return row != null && row.TryGetValue(column, out v) && double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        List<Dictionary<string, string>> Rows(string file, string sheet)
        {
            string key = file + "/" + sheet;
            List<Dictionary<string, string>> rows;
            if (cache.TryGetValue(key, out rows)) return rows;
            rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(folder, file);
            if (File.Exists(path))
            {
                XDocument doc = XDocument.Load(path);
                if (sheet == null)
                {
                    foreach (XElement e in doc.Root.Elements().Elements())
                        rows.Add(e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value));
                }
                else
                {
                    XElement ws = doc.Root.Elements().FirstOrDefault(w => w.Name.LocalName == "Worksheet" && w.Attributes().Any(a => a.Name.LocalName == "Name" && a.Value == sheet));
                    List<List<string>> cells = ws == null ? new List<List<string>>() : ws.Descendants().Where(r => r.Name.LocalName == "Row")
                        .Select(r => r.Elements().Where(c => c.Name.LocalName == "Cell").Select(c => c.Value).ToList()).ToList();
                    for (int i = 1; i < cells.Count; i++)
                    {
                        Dictionary<string, string> row = new Dictionary<string, string>();
                        for (int c = 0; c < cells[0].Count && c < cells[i].Count; c++) row[cells[0][c]] = cells[i][c];
                        rows.Add(row);
                    }
                }
            }
            cache[key] = rows;
            return rows;
        }
    }
}
