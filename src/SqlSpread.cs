/*
 * Builds a spread record in one of two ways: from a SQLite reader row through Decode, or from an
 * in-memory DataRow through Fill. Both read the same nine columns with the same conversions, so a
 * change to a column must be made in both.
 */
using Mono.Data.Sqlite;

using System;

using System.Data;



public class SqlSpread : ISqlPackage {

    public int ID { get; private set; }

    public string Name { get; private set; }

    public string Icon { get; private set; }

    public int Level { get; private set; }

    public int State { get; private set; }

    public int Area { get; private set; }

    public string Observer { get; private set; }

    public bool EnableMenu { get; private set; }

    public bool EnableJoystick { get; private set; }



    public override void Decode(SqliteDataReader sdr) {

        // ID has a private setter here, unlike the other records, so only Decode or Fill can set
        // it.
        this.ID = Convert.ToInt32(sdr["ID"]);

        this.Name = Convert.ToString(sdr["Name"]);

        this.Icon = Convert.ToString(sdr["Icon"]);

        this.Level = Convert.ToInt32(sdr["Level"]);

        this.State = Convert.ToInt32(sdr["State"]);

        this.Area = Convert.ToInt32(sdr["Area"]);

        this.Observer = Convert.ToString(sdr["Observer"]);

        // Flag columns are stored as integers; only 0 gives false and any other value gives true.
        this.EnableMenu = Convert.ToInt32(sdr["EnableMenu"]) == 0 ? false : true;

        this.EnableJoystick = (Convert.ToInt32(sdr["EnableJoystick"]) == 0 ? false : true);

    }

    /// <summary>
    /// Mirrors Decode, but for rows already loaded into a System.Data table.
    /// </summary>
    public void Fill(DataRow row) {

        this.ID = Convert.ToInt32(row["ID"]);

        this.Name = Convert.ToString(row["Name"]);

        this.Icon = Convert.ToString(row["Icon"]);

        this.Level = Convert.ToInt32(row["Level"]);

        this.State = Convert.ToInt32(row["State"]);

        this.Area = Convert.ToInt32(row["Area"]);

        this.Observer = Convert.ToString(row["Observer"]);

        this.EnableMenu = Convert.ToInt32(row["EnableMenu"]) == 0 ? false : true;

        this.EnableJoystick = (Convert.ToInt32(row["EnableJoystick"]) == 0 ? false : true);

    }

}
