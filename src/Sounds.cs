/*
 * Plays sound effects by numeric id, rotating through several AudioSource objects per effect so
 * that repeated effects can overlap or vary. Start looks up named scene objects once and fills
 * static pools indexed by the id constants, along with a per-id cursor. PlaySound reads that
 * shared static state from anywhere, without an instance. Because the state is static and set only
 * in Start, PlaySound must not be called before some Sounds component has started, and each id
 * passed must have been given a pool there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sounds : MonoBehaviour
{
    /// <summary>
    /// Ids index both soundLists and lastPlayed, so each must stay below soundTypes. Start assigns
    /// no pool to ids 12 to 18.
    /// </summary>
    public const int SWORD = 0;
    public const int MALLET = 1;
    public const int SCRACH = 2;
    public const int MAN_DEATH = 3;
    public const int ARROW = 4;
    public const int DUST = 5;
    public const int BEAST_DEATH = 6;
    public const int DRAGON_STEP = 7;
    public const int ANIMAL_DEATH = 8;
    public const int WOMAN_DEATH = 9;
    public const int GHOST_DEATH = 10;
    public const int BLAST = 11;

    public const int HMMM = 19;
    public const int FIRE = 20;
    public const int PHOENIX = 21;
    public const int LIGHTNING_SHOCK = 22;
    public const int LIGHTNING = 23;
    public const int EARTH_SPIKES = 24;
    public const int CHICKEN = 25;

    /// <summary>
    /// Sets the size of both static arrays. Any new id constant must be smaller than this, or Start
    /// and PlaySound will index past the end.
    /// </summary>
    const int soundTypes = 30;

    /// <summary>
    /// Holds one pool of sources per id. Slots that Start never assigns stay null.
    /// </summary>
    static List<AudioSource>[] soundLists;
    /// <summary>
    /// Holds a per-id cursor into the matching pool: the index of the source PlaySound will try
    /// next.
    /// </summary>
    static int[] lastPlayed;

    void Start()
    {
        // Rebuilt on every Start, so a Sounds component that starts later replaces the pools with
        // sources from the scene loaded at that time.
        soundLists = new List<AudioSource>[soundTypes];

        lastPlayed = new int[soundTypes];
        for (int i = 0; i < soundTypes; i++)
        {
            lastPlayed[i] = 0;
        }

        // GameObject.Find only finds active objects. A missing or inactive name makes Find return
        // null, the following GetComponent call throws, and the rest of Start does not run.
        List<AudioSource> swordSounds = new List<AudioSource>();
        swordSounds.Add(GameObject.Find("BattleSwordSound1").GetComponent<AudioSource>());
        swordSounds.Add(GameObject.Find("BattleSwordSound2").GetComponent<AudioSource>());
        swordSounds.Add(GameObject.Find("BattleSwordSound3").GetComponent<AudioSource>());
        swordSounds.Add(GameObject.Find("BattleSwordSound4").GetComponent<AudioSource>());
        soundLists[SWORD] = swordSounds;

        List<AudioSource> malletSounds = new List<AudioSource>();
        malletSounds.Add(GameObject.Find("BattleMalletSound1").GetComponent<AudioSource>());
        malletSounds.Add(GameObject.Find("BattleMalletSound2").GetComponent<AudioSource>());
        malletSounds.Add(GameObject.Find("BattleMalletSound3").GetComponent<AudioSource>());
        soundLists[MALLET] = malletSounds;

        List<AudioSource> scratchSounds = new List<AudioSource>();
        scratchSounds.Add(GameObject.Find("BattleScratchSound1").GetComponent<AudioSource>());
        scratchSounds.Add(GameObject.Find("BattleScratchSound2").GetComponent<AudioSource>());
        soundLists[SCRACH] = scratchSounds;

        List<AudioSource> manDeathSounds = new List<AudioSource>();
        manDeathSounds.Add(GameObject.Find("BattleHumanDieSound1").GetComponent<AudioSource>());
        manDeathSounds.Add(GameObject.Find("BattleHumanDieSound2").GetComponent<AudioSource>());
        manDeathSounds.Add(GameObject.Find("BattleHumanDieSound3").GetComponent<AudioSource>());
        manDeathSounds.Add(GameObject.Find("BattleHumanDieSound4").GetComponent<AudioSource>());
        soundLists[MAN_DEATH] = manDeathSounds;

        List<AudioSource> arrowsSounds = new List<AudioSource>();
        arrowsSounds.Add(GameObject.Find("SpellArrowSound1").GetComponent<AudioSource>());
        arrowsSounds.Add(GameObject.Find("SpellArrowSound2").GetComponent<AudioSource>());
        arrowsSounds.Add(GameObject.Find("SpellArrowSound3").GetComponent<AudioSource>());
        arrowsSounds.Add(GameObject.Find("SpellArrowSound4").GetComponent<AudioSource>());
        soundLists[ARROW] = arrowsSounds;

        List<AudioSource> dustSounds = new List<AudioSource>();
        dustSounds.Add(GameObject.Find("SpellDustSound").GetComponent<AudioSource>());
        soundLists[DUST] = dustSounds;

        List<AudioSource> beastDieSounds = new List<AudioSource>();
        beastDieSounds.Add(GameObject.Find("BattleBeastDieSound1").GetComponent<AudioSource>());
        beastDieSounds.Add(GameObject.Find("BattleBeastDieSound2").GetComponent<AudioSource>());
        soundLists[BEAST_DEATH] = beastDieSounds;

        List<AudioSource> dragonStepSounds = new List<AudioSource>();
        dragonStepSounds.Add(GameObject.Find("BattleDragonStep1").GetComponent<AudioSource>());
        dragonStepSounds.Add(GameObject.Find("BattleDragonStep2").GetComponent<AudioSource>());
        soundLists[DRAGON_STEP] = dragonStepSounds;

        List<AudioSource> animalDeathSounds = new List<AudioSource>();
        animalDeathSounds.Add(GameObject.Find("BattleAnimalDieSound").GetComponent<AudioSource>());
        soundLists[ANIMAL_DEATH] = animalDeathSounds;

        List<AudioSource> womanDieSounds = new List<AudioSource>();
        womanDieSounds.Add(GameObject.Find("BattleWomanDieSound").GetComponent<AudioSource>());
        soundLists[WOMAN_DEATH] = womanDieSounds;

        List<AudioSource> ghostDeathSounds = new List<AudioSource>();
        ghostDeathSounds.Add(GameObject.Find("BattleGhostDieSound").GetComponent<AudioSource>());
        soundLists[GHOST_DEATH] = ghostDeathSounds;

        List<AudioSource> blastSounds = new List<AudioSource>();
        blastSounds.Add(GameObject.Find("BlastSound1").GetComponent<AudioSource>());
        blastSounds.Add(GameObject.Find("BlastSound2").GetComponent<AudioSource>());
        soundLists[BLAST] = blastSounds;

        List<AudioSource> hmmmSounds = new List<AudioSource>();
        hmmmSounds.Add(GameObject.Find("WizardHmm1").GetComponent<AudioSource>());
        hmmmSounds.Add(GameObject.Find("WizardHmm2").GetComponent<AudioSource>());
        soundLists[HMMM] = hmmmSounds;

        List<AudioSource> fireSounds = new List<AudioSource>();
        fireSounds.Add(GameObject.Find("SpellFierebellSound").GetComponent<AudioSource>());
        soundLists[FIRE] = fireSounds;

        List<AudioSource> phoenixSounds = new List<AudioSource>();
        phoenixSounds.Add(GameObject.Find("SpellPhoenixSound").GetComponent<AudioSource>());
        soundLists[PHOENIX] = phoenixSounds;

        List<AudioSource> lightningShockSounds = new List<AudioSource>();
        lightningShockSounds.Add(GameObject.Find("SpellElectricShockSound1").GetComponent<AudioSource>());
        lightningShockSounds.Add(GameObject.Find("SpellElectricShockSound2").GetComponent<AudioSource>());
        soundLists[LIGHTNING_SHOCK] = lightningShockSounds;

        List<AudioSource> lightningSounds = new List<AudioSource>();
        lightningSounds.Add(GameObject.Find("SpellElectricSound").GetComponent<AudioSource>());
        lightningSounds.Add(GameObject.Find("SpellElectricSound").GetComponent<AudioSource>());
        soundLists[LIGHTNING] = lightningSounds;

        List<AudioSource> earthSpikesSounds = new List<AudioSource>();
        earthSpikesSounds.Add(GameObject.Find("SpellEarthcSound1").GetComponent<AudioSource>());
        earthSpikesSounds.Add(GameObject.Find("SpellEarthcSound2").GetComponent<AudioSource>());
        earthSpikesSounds.Add(GameObject.Find("SpellEarthcSound3").GetComponent<AudioSource>());
        earthSpikesSounds.Add(GameObject.Find("SpellEarthcSound4").GetComponent<AudioSource>());
        earthSpikesSounds.Add(GameObject.Find("SpellEarthcSound5").GetComponent<AudioSource>());
        soundLists[EARTH_SPIKES] = earthSpikesSounds;

        List<AudioSource> chickenSounds = new List<AudioSource>();
        chickenSounds.Add(GameObject.Find("SpellChickenSound").GetComponent<AudioSource>());
        soundLists[CHICKEN] = chickenSounds;
    }

    /// <summary>
    /// Uses round-robin playback: the source under the cursor starts only if it is idle, and the
    /// cursor advances whether or not anything played. Example with the four sword sources and
    /// cursor 3: source 3 plays if silent, then 3 + 1 = 4 is not below Count 4, so the cursor wraps
    /// to 0.
    /// </summary>
    public static void PlaySound(int num)
    {
        List<AudioSource> soundList = soundLists[num];

        // A source that is still playing is skipped, not restarted, so its clip is not cut off.
        // For a one-source pool such as DUST, calls made during playback are dropped.
        if (soundList[lastPlayed[num]].isPlaying == false)
        {
           
            soundList[lastPlayed[num]].Play();

        }

        // Wraps at the pool size, so a pool of one keeps the cursor at 0.
        lastPlayed[num] = (lastPlayed[num] + 1) >= soundList.Count ? 0 : (lastPlayed[num] + 1);



    }
}
