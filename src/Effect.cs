/*
 * Base class for spell effects. SetEffect must run before any effect spawns, because it caches the
 * scene's Effects, Enemies and Friends objects and the Wizard component in statics that subclasses
 * use. Start records the spawn time on the GamePlace clock, which age measures against. Update
 * measures wall-clock frame time into lastFreshTimeSpan and calls the subclass's Fresh only while
 * alive is set and the game is not paused. Subclasses set alive once they have finished
 * configuring a copy.
 */
using UnityEngine;

public class Effect : BELNODORObject
{
    protected static GameObject enemies;
    protected static GameObject friends;
    protected static GameObject effects;

    protected static Wizard wizard;

    protected bool alive;
    private System.TimeSpan startTime;

    /// <summary>
    /// Frame time uses System.DateTime, while age uses GamePlace.getTime, so the two can run on
    /// different clocks.
    /// </summary>
    private System.DateTime lastFreshTime;
    protected System.TimeSpan lastFreshTimeSpan;

    public System.TimeSpan age
    {
        get { return GamePlace.getTime() - startTime; }
    }
    
    void Start()
    {
        lastFreshTime = System.DateTime.Now;
        lastFreshTimeSpan = new System.TimeSpan(0);
        startTime = GamePlace.getTime();
    }

    public static void SetEffect()
    {
        effects = GameObject.Find("Effects");
        enemies = GameObject.Find("Enemies");
        friends = GameObject.Find("Friends");
        wizard = GameObject.Find("Wizard").GetComponent<Wizard>();
    }

    /// <summary>
    /// Each access queries the children again, so the list reflects current spawns and removals,
    /// and loops that index it rebuild it on every use.
    /// </summary>
    protected static Person[] enemyList
    {
        get { return enemies.GetComponentsInChildren<Person>(); }
    }
    protected static Person[] friendList
    {
        get { return friends.GetComponentsInChildren<Person>(); }
    }

    public static void PauseEffects(bool pause)
    { 
        Animator[] anims = GameObject.Find("Effects").GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            // Speed 0 freezes every effect animation in place, and 1 resumes them.
            anims[i].speed = pause ? 0 : 1;
        }
    }

    public void Determinate()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        // This is measured every frame, even while paused, so a resumed effect does not receive
        // the whole paused interval as one step.
        lastFreshTimeSpan = System.DateTime.Now - lastFreshTime;
        lastFreshTime = System.DateTime.Now;
        if (alive && !GamePlace.Pause)
        {
            Fresh();
        }
    }
    protected virtual void Fresh() { }
}
