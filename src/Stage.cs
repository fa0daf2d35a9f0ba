/*
 * Serializable record of one stage, holding its id, the id of its world, a name, and unlock and
 * completion flags, all read and written through plain properties.
 */
using System;
using UnityEngine;

[Serializable]
public class Stage
{
    [SerializeField]
    private bool unlock;
    [SerializeField]
    private bool completed;

    [SerializeField]
    private int id;
    /// <summary>
    /// Stored as a plain int; nothing here checks that it matches an existing world.
    /// </summary>
    [SerializeField]
    private int idWorld;

    /// <summary>
    /// Starts as an empty string, so Name is not null on a new stage.
    /// </summary>
    [SerializeField]
    private string name = string.Empty;

    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    /// <summary>
    /// Unlock and Completed are separate flags, and nothing here keeps them consistent with each
    /// other.
    /// </summary>
    public bool Unlock
    {
        get
        {
            return this.unlock;
        }
        set
        {
            this.unlock = value;
        }
    }

    public bool Completed
    {
        get
        {
            return this.completed;
        }
        set
        {
            this.completed = value;
        }
    }

    /// <summary>
    /// Any value is accepted; this class does not check for unique ids.
    /// </summary>
    public int Id
	{
		get
        {
            return this.id;
        }
		set
        {
            this.id = value;
        }
	}

    public int IdWorld
    {
        get
        {
            return this.idWorld;
        }
        set
        {
            this.idWorld = value;
        }
    }
}
