using Microsoft.SqlServer.Server;
using System.Data.SqlClient;
using System.Data.SqlTypes;

public partial class UserDefinedFunctions
{
    #region Skalare Funktionen
    // Skalare Funktionen

    // Skalar-Funktion: Keine Parameter, Rückgabe eines SqlString-Wertes
    [SqlFunction]
    public static SqlString MeineErsteFunktion()
    {
        return new SqlString("Mein erstes Funktionsergebnis ...");
    }

    // Skalar-Funktion: Mehrere Parameter, Rückgabe eines SqlString-Wertes
    [SqlFunction]
    public static SqlString MeineZweiteFunktion(SqlInt32 a, SqlInt32 b)
    {
        // Explicit casts from SqlInt32 throw on NULL, so a NULL argument makes the function fail
        // instead of returning NULL.
        int wert = (int)a + (int)b;
        return new SqlString("Mein zweites Funktionsergebnis: " + wert);
    }
    #endregion
};
