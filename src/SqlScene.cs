/*
 * Copies the current SQLite reader row into a scene record: name, URL, streaming flag, script and
 * description.
 */
using Mono.Data.Sqlite;

using System;


public class SqlScene : ISqlPackage {

    public int ID { get; set; }

    public string Name { get; private set; }

    public string Url { get; private set; }

    public bool Stream { get; private set; }

    public string Script { get; private set; }

    public string Describe { get; private set; }



    public override void Decode(SqliteDataReader sdr) {

        this.ID = Convert.ToInt32(sdr["ID"]);

        this.Name = Convert.ToString(sdr["Name"]);

        this.Url = Convert.ToString(sdr["Url"]);

        // Any nonzero Stream value becomes true and only 0 becomes false, so a stored 2 also reads
        // as true.
        this.Stream = Convert.ToInt32(sdr["Stream"]) == 0 ? false : true;

        this.Script = Convert.ToString(sdr["Script"]);

        this.Describe = Convert.ToString(sdr["Describe"]);

    }

}
