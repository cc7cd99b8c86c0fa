/*
 * A Unity asset that holds an array of strings as data.
 */
using UnityEngine;

public class StringHolder : ScriptableObject
{
     public string[] content;
        
}
