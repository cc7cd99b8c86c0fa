/*
 * Fills an item's properties from the current row of a SQLite reader, one column per property,
 * with each value converted by Convert.
 */
using Mono.Data.Sqlite;

using System;


public class SqlItem : ISqlPackage {

    public int ID { get; set; }

    public string Name { get; private set; }

    public int Type { get; private set; }

    public string Url { get; private set; }

    public string ExtendUrl { get; private set; }

    public int Part { get; private set; }

    public string Icon { get; private set; }



    public override void Decode(SqliteDataReader sdr) {

        this.ID = Convert.ToInt32(sdr["ID"]);

        this.Name = Convert.ToString(sdr["Name"]);

        this.Url = Convert.ToString(sdr["Url"]);

        this.Type = Convert.ToInt32(sdr["Type"]);

        // The Part property comes from the PartType column, not from a column named Part.
        this.Part = Convert.ToInt32(sdr["PartType"]);

        this.Icon = Convert.ToString(sdr["Icon"]);

        this.ExtendUrl = Convert.ToString(sdr["ExtendUrl"]);

    }

}
