/*
 * Base type for rows that subclasses decode from a SQLite data reader.
 */
using UnityEngine;



using Mono.Data.Sqlite;


 

public abstract class ISqlPackage {

    public abstract void Decode(SqliteDataReader sdr);

}
