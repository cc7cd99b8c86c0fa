/*
 * Decodes a shape row from a SQLite reader and turns the comma-separated Equip and Colour text
 * columns into a list of ids and a colour.
 */
using Mono.Data.Sqlite;

using System;

using System.Collections.Generic;


using UnityEngine;



public class SqlShape : ISqlPackage {

    public int ID { get; set; }

    public string Name { get; private set; }

    public string Skeleton { get; private set; }

    public Color Colour { get; private set; }



    public Vector3 Center { get; private set; }

    public float Radius { get; private set; }

    public float Height { get; private set; }

    public float FootStepTime { get; private set; }

    public List<int> Equip = new List<int>();



    public override void Decode(SqliteDataReader sdr) {

        this.ID = Convert.ToInt32(sdr["ID"]);

        this.Name = Convert.ToString(sdr["Name"]);

        this.Skeleton = Convert.ToString(sdr["Skeleton"]);

        this.Radius = Convert.ToSingle(sdr["Radius"]);

        this.Height = Convert.ToSingle(sdr["Height"]);

        this.FootStepTime = Convert.ToSingle(sdr["FootStepTime"]);

        // Center is stored as text, and MathfEx parses it into a Vector3.
        this.Center = MathfEx.ToVector3(Convert.ToString(sdr["Center"]));

        string val = Convert.ToString(sdr["Equip"]);

        if (!string.IsNullOrEmpty(val)) {

            // For "3,0,7" Equip gains 3 and 7; zero and negative ids are dropped, and a
            // non-numeric entry makes Convert.ToInt32 throw.
            string[] arr = val.Split(',');

            foreach (var item in arr) {

                int value = Convert.ToInt32(item);

                if (value > 0) {

                    Equip.Add(value);

                }

            }

        }

        string col = Convert.ToString(sdr["Colour"]);

        if (!string.IsNullOrEmpty(col)) {

            string[] arr = col.Split(',');

            // Fewer than four parts leaves Colour at its default, and any parts after the fourth
            // are ignored.
            if (arr.Length >= 4) {

                // Each part must be 0 to 255 or byte.Parse throws; the Color32 is converted to a
                // Color with channels from 0 to 1.
                this.Colour = new Color32(byte.Parse(arr[0]), byte.Parse(arr[1]), byte.Parse(arr[2]), byte.Parse(arr[3]));

            }

        }

    }

}
