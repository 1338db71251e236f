using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

/// <summary>
/// Native serialization requires every field to be a value type, which SqlDouble is.
/// </summary>
[Serializable]
[SqlUserDefinedAggregate(Format.Native)]
public struct Spezialsumme
{
    private SqlDouble _meineSumme;

    // Aggregat: Initialisierung
    public void Init()
    {
        _meineSumme = 0;
    }
    // Aggregat: Ergebnis berechnen
    public void Accumulate
    (SqlDouble Value)
    {
        // SqlDouble arithmetic with NULL yields NULL, so one NULL value makes the whole aggregate
        // NULL.
        _meineSumme += Value;
    }
    // Aggregat: Wert einer Untergruppe hinzufügen
    public void Merge(Spezialsumme Group)
    {
        _meineSumme += Group._meineSumme;
    }
    // Aggregat: Ergebnis liefern
    public SqlString
    Terminate()
    {
        // The sum is returned as text rather than as a number, a NULL sum as NULL.
        return _meineSumme.ToSqlString();
    }
};
