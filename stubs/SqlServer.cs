// Stand-in for SQL Server, which is not rebuilt: whoever plays it sets SqlContext's properties.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;

namespace Microsoft.SqlServer.Server
{
    public sealed class SqlProcedureAttribute : Attribute
    {
    }

    public sealed class SqlTriggerAttribute : Attribute
    {
        public string Name { get; set; }
        public string Target { get; set; }
        public string Event { get; set; }
    }

    public static class SqlContext
    {
        public static SqlPipe Pipe { get; set; }
        public static DbConnection Connection { get; set; }
    }

    // Writes a result set as a line of column names, then a line a row, separated by tabs.
    public class SqlPipe
    {
        private readonly TextWriter _ausgabe;

        public SqlPipe(TextWriter ausgabe)
        {
            _ausgabe = ausgabe;
        }

        public void Send(SqlDataReader reader)
        {
            IDataRecord satz = reader.Leser;
            Zeile(satz, satz.GetName);
            while (reader.Read())
                Zeile(satz, satz.GetValue);
        }

        public void SendResultsStart(SqlDataRecord record) => Zeile(record, record.GetName);

        public void SendResultsRow(SqlDataRecord record) => Zeile(record, record.GetValue);

        public void SendResultsEnd() => _ausgabe.Flush();

        private void Zeile(IDataRecord satz, Func<int, object> spalte)
        {
            _ausgabe.WriteLine(string.Join("\t", Enumerable.Range(0, satz.FieldCount).Select(spalte)));
        }
    }
}
