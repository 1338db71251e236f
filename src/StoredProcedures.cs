using System;
using Microsoft.SqlServer.Server;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;

public partial class StoredProcedures
{
    // Gespeicherte Prozedur mit Rückgabewert als Tabelle
    [SqlProcedure]
    public static void Test_SP2()
    {
        SqlConnection InvokingConnection = new SqlConnection();
        InvokingConnection.ConnectionString = "context connection = true";
        InvokingConnection.Open();

        SqlCommand cmd = new SqlCommand("SELECT * FROM Artikel", InvokingConnection);
        // The reader's rows are passed straight to the caller as a result set with the Artikel
        // columns unchanged.
        SqlDataReader reader = cmd.ExecuteReader();
        SqlContext.Pipe.Send(reader);
        reader.Close();
        InvokingConnection.Close();
    }

    // Gespeicherte Prozedur mit Rückgabewert als Tabelle
    [SqlProcedure]
    public static void ZinsesZins(SqlSingle Betrag, SqlInt16 Startjahr, SqlInt16 Laufzeit, SqlSingle Zins)
    {
        // Hilfsvariablen
        int i, jahr;
        SqlPipe tabelle = SqlContext.Pipe;

        // Datensatz erstellen
        SqlMetaData[] columns = new SqlMetaData[2];
        columns[0] = new SqlMetaData("Jahr", System.Data.SqlDbType.Int);
        columns[1] = new SqlMetaData("Betrag", System.Data.SqlDbType.Float);
        SqlDataRecord row = new SqlDataRecord(columns);
        // This only announces the column layout taken from the record; rows follow with
        // SendResultsRow.
        tabelle.SendResultsStart(row);

        // Zinsesberechnung
        jahr = (short)Startjahr;
        // The bound is inclusive, so Laufzeit 3 yields four rows, and the first row (i = 0) holds
        // the unchanged amount.
        for (i = 0; i <= (short)Laufzeit; i++)
        {
            // Neue Tabellezeile anfügen (aktuelles Jahr und Zinsertag berechnen)
            row.SetInt32(0, jahr);
            // Example: Betrag 1000, Zins 5 and i 2 give 1000 * 1.05^2 = 1102.5.
            row.SetSqlDouble(1, (float)Betrag * Math.Pow(1 + ((float)Zins / 100d), i));

            jahr++;

            tabelle.SendResultsRow(row);
        }
        // Zusammengestellte Ergebnistabelle versenden
        tabelle.SendResultsEnd();
    }

    // Gespeicherte Prozedur mit Parametern
    // Parameteraufruf: [1] z. B. [SqlProcedure], [2] Referenz auf eine Variable
    [SqlProcedure]
    public static SqlInt32 Test_SP1(SqlInt16 a, SqlInt16 b, ref SqlInt16 c)
    {
        // The old value of c is kept so it can be returned while c receives a + b.
        SqlInt16 alterwert = c;
        // Parameterergebniss an Variable + Rückgabe Ergebniss
        c = a + b;
        return alterwert;
    }
};
