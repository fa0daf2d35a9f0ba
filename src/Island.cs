/*
 * Serializable record of one island's state and unlock values, read and written through plain
 * properties that do not validate anything.
 */
using System;
using UnityEngine;

[Serializable]
public class Island
{
    /// <summary>
    /// SerializeField lets Unity serialize these private fields while code goes through the
    /// properties.
    /// </summary>
    [SerializeField]
    private bool unlock;
    [SerializeField]
    private bool completed;
    [SerializeField]
    private bool comingsoon;

    [SerializeField]
    private int id;
    [SerializeField]
    private int requiredStars;

    [SerializeField]
    private int medalsToUnlock;

    /// <summary>
    /// Starts as an empty string, so Name is not null on a newly created island.
    /// </summary>
    [SerializeField]
    private string name = string.Empty;

    public int Id
    {
        get
        {
            return this.id;
        }
        // Any value is stored unchanged; this class does not check that ids are unique.
        set
        {
            this.id = value;
        }
    }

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
    /// The three flags are stored separately, and nothing here stops more than one of them from
    /// being true at once.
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

    public bool Comingsoon
    {
        get
        {
            return this.comingsoon;
        }
        set
        {
            this.comingsoon = value;
        }
    }

    /// <summary>
    /// RequiredStars and MedalsToUnlock accept any int, including negative values.
    /// </summary>
    public int RequiredStars
    {
        get
        {
            return this.requiredStars;
        }
        set
        {
            this.requiredStars = value;
        }
    }

    public int MedalsToUnlock
    {
        get
        {
            return this.medalsToUnlock;
        }
        set
        {
            this.medalsToUnlock = value;
        }
    }
}
