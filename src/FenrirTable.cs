/*
 * Menu column that adds nothing to MenuColumn beyond an empty constructor.
 */
using UnityEngine;

public class FenrirTable : MenuColumn
{
    //------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    //------------------------------------------------
    public FenrirTable()
    {

    }
}
