// Stand-in for SQL Server's context connection: commands run in the session SqlContext.Connection.
// Declared in the global namespace, which comes before `using System.Data.SqlClient;`, so the
// routines bind to these while the real package serves the rest.
using System.Data.Common;
using Microsoft.SqlServer.Server;

public class SqlConnection
{
    internal DbConnection Sitzung;

    public SqlConnection()
    {
    }

    public SqlConnection(string connectionString)
    {
        ConnectionString = connectionString;
    }

    public string ConnectionString { get; set; }

    public void Open() => Sitzung = SqlContext.Connection;

    public void Close() => Sitzung = null;
}

public class SqlCommand
{
    private readonly string _text;
    private readonly SqlConnection _verbindung;

    public SqlCommand(string text, SqlConnection verbindung)
    {
        _text = text;
        _verbindung = verbindung;
    }

    public SqlDataReader ExecuteReader()
    {
        DbCommand befehl = _verbindung.Sitzung.CreateCommand();
        befehl.CommandText = _text;
        return new SqlDataReader(befehl.ExecuteReader());
    }
}

public class SqlDataReader
{
    internal readonly DbDataReader Leser;

    internal SqlDataReader(DbDataReader leser)
    {
        Leser = leser;
    }

    public bool Read() => Leser.Read();

    public object this[string name] => Leser[name];

    public void Close() => Leser.Close();
}
