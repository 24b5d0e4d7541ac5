// The start's clip event table: the game methods that only Unity animation clips call, and when each fires.
using UnityEngine;

public static class ClipTable {
	public static void Register() {
		// Units: Person.State goes to the unit's own animator as the int "life". INSTANTINATED(1) is born, LIVE(2) and ATACK(3)
		// re-think, ATACK strikes once a second (a strike deals strength/atackInSeconds), DEATH(4) is removed: FastDie is Destroy()
		// for every unit, and for the wolf it also arms its return 30 s later.
		Host.ClipEvents.Add(new ClipEvent("life=1", "Person", 0.5f, false, "Born"));
		// The faun's walk has no re-think (it runs to the wizard's gold and back); the monk's attack clip prays instead (below).
		Host.ClipEvents.Add(new ClipEvent("life=2", "Person-Faun", 0.5f, true, "ChangeState"));
		Host.ClipEvents.Add(new ClipEvent("life=3", "Person-ShadowMonk", 1f, true, "AtackOponent"));
		Host.ClipEvents.Add(new ClipEvent("life=3", "Person", 1f, true, "PlaySound", 0));
		// Shadow monk: its attack clip prays, and Pray strikes itself.
		Host.ClipEvents.Add(new ClipEvent("life=3", "ShadowMonk", 1f, true, "Pray"));
		// Wolf: looks for a leap through a group while fighting or running.
		Host.ClipEvents.Add(new ClipEvent("life=3", "Wolf", 1f, true, "TryToStartRangeAtack"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "Wolf", 1f, true, "TryToStartRangeAtack"));
		// Re-thinking comes after the other events due on the same tick: once it changes "life", the rest of that clip is cut.
		Host.ClipEvents.Add(new ClipEvent("life=3", "Person", 1f, true, "ChangeState"));
		Host.ClipEvents.Add(new ClipEvent("life=4", "Person", 0.1f, false, "PlaySound", 3));
		Host.ClipEvents.Add(new ClipEvent("life=4", "Person", 1.5f, false, "FastDie"));

		// Blood shaman: DANCE(5) heals the wounded nearby while it lasts.
		Host.ClipEvents.Add(new ClipEvent("life=5", "BloodShaman", 1f, true, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "BloodShaman", 1f, true, "ChangeState"));

		// Captain Bill: ROAR(5) shoots the arrow volley once, then re-thinks.
		Host.ClipEvents.Add(new ClipEvent("life=5", "Captain", 0.5f, false, "Roar"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "Captain", 1f, true, "ChangeState"));

		// Efreeti: when hit it goes ATACK and turns the attacker into a chicken; SUMMON_SKELETONS(5) raises two skeletons.
		Host.ClipEvents.Add(new ClipEvent("life=3", "Efreeti", 0.5f, false, "Transform"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "Efreeti", 0.5f, false, "Rise"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "Efreeti", 1f, true, "ChangeState"));

		// Giant wasp spider: OVIPOSIT(5) lays an egg, then walks on.
		Host.ClipEvents.Add(new ClipEvent("life=5", "GiantWaspSpider", 0.5f, false, "Oviposit"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "GiantWaspSpider", 1f, false, "EndOviposit"));

		// Spider eggs: hatch after a while; the hatching ends in DEATH, which removes them.
		Host.ClipEvents.Add(new ClipEvent("life=2", "Eggs", 4.8f, false, "Hatch"));
		Host.ClipEvents.Add(new ClipEvent("life=3", "Eggs", 4.8f, false, "Hatch"));

		// Soul shaman: MAGIC(5), set when hit below a fifth of its HP, is the 2.8 s bear form.
		Host.ClipEvents.Add(new ClipEvent("life=5", "SoulShaman", 0.3f, false, "Transform"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "SoulShaman", 1.4f, false, "BearStateAtack", 2));
		Host.ClipEvents.Add(new ClipEvent("life=5", "SoulShaman", 2.2f, false, "BearStateAtack", 4));
		Host.ClipEvents.Add(new ClipEvent("life=5", "SoulShaman", 3f, false, "EndTransform"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "SoulShaman", 3.1f, false, "CS"));

		// Bomber: blows up when it dies.
		Host.ClipEvents.Add(new ClipEvent("life=4", "Bomber", 0.3f, false, "Explonde"));
		Host.ClipEvents.Add(new ClipEvent("life=4", "Bomber", 0.3f, false, "PlaySound", 11));

		// Wolf: RUN(5) re-thinks through ChS, blocking ends when it stops fighting, the extra scratch and the leap.
		Host.ClipEvents.Add(new ClipEvent("life=5", "Wolf", 0.5f, true, "ChS"));
		Host.ClipEvents.Add(new ClipEvent("life=2", "Wolf", 0.1f, false, "EndAtack"));
		Host.ClipEvents.Add(new ClipEvent("life=5", "Wolf", 0.1f, false, "EndAtack"));
		Host.ClipEvents.Add(new ClipEvent("trigger:scratch", "Wolf", 0.3f, false, "ExtraScratch"));
		Host.ClipEvents.Add(new ClipEvent("trigger:scratch", "Wolf", 0.3f, false, "PlaySound", 2));
		Host.ClipEvents.Add(new ClipEvent("trigger:range", "Wolf", 0.1f, false, "StartRangeAtack"));
		Host.ClipEvents.Add(new ClipEvent("trigger:range", "Wolf", 0.5f, false, "RangeAtack"));
		Host.ClipEvents.Add(new ClipEvent("trigger:range", "Wolf", 0.9f, false, "EndRangeAtack"));

		// Freeze spell, at the marker.
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Freeze", 0.5f, false, "FreeseEnemies"));
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Freeze", 1.5f, false, "Determinate"));

		// Poison spell, when it bursts.
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Poison", 0.3f, false, "PoisonEnemies"));
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Poison", 1f, false, "Determinate"));

		// Ice cube: removed after it melts.
		Host.ClipEvents.Add(new ClipEvent("trigger:end", "Ice", 0.5f, false, "Determinate"));

		// Hypnosis: the victim turns back at its end; the beam's end piece (a Child of the beam) removes the beam.
		Host.ClipEvents.Add(new ClipEvent("trigger:end", "Hypnosis", 0.5f, false, "Dehypnotise"));
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Child", 0.6f, false, "DeytroyParent"));

		// Heal: ten ticks, then the effect may go.
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.1f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.2f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.3f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.4f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.5f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.6f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.7f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.8f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 0.9f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 1f, false, "Heal"));
		Host.ClipEvents.Add(new ClipEvent("trigger:LifeUp", "LifeUp", 1.1f, false, "Determinatable"));

		// Phoenix: its ten pulses are over by 0.7 s.
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Phoenix", 0.1f, false, "PlaySound", 21));
		Host.ClipEvents.Add(new ClipEvent("trigger:start", "Phoenix", 1f, false, "Determinatable"));

		// Fire ball: its sound when it shows ("size" is 1 to 5).
		Host.ClipEvents.Add(new ClipEvent("size=1", "FireBall", 0.05f, false, "PlaySound", 20));
		Host.ClipEvents.Add(new ClipEvent("size=2", "FireBall", 0.05f, false, "PlaySound", 20));
		Host.ClipEvents.Add(new ClipEvent("size=3", "FireBall", 0.05f, false, "PlaySound", 20));
		Host.ClipEvents.Add(new ClipEvent("size=4", "FireBall", 0.05f, false, "PlaySound", 20));
		Host.ClipEvents.Add(new ClipEvent("size=5", "FireBall", 0.05f, false, "PlaySound", 20));

		// Lightning bolt: its sound.
		Host.ClipEvents.Add(new ClipEvent("trigger:Start", "Lightning", 0.05f, false, "PlaySound", 23));

		// Effects the code never removes: "Start" (earth spikes, dust cloud, lightning begin and end; it also ends the bolt clone,
		// which its coroutine would destroy later), the monk's prayer, the coins of a dead enemy.
		Host.ClipEvents.Add(new ClipEvent("trigger:Start", "Effect", 1f, false, "Determinate"));
		Host.ClipEvents.Add(new ClipEvent("trigger:praying", "Effect", 1f, false, "Determinate"));
		Host.ClipEvents.Add(new ClipEvent("started=true", "Effect", 1.5f, false, "Determinate"));

		// The wizard's weapon lunges on the sword spell.
		Host.ClipEvents.Add(new ClipEvent("trigger:move1", "Weapon", 0.3f, false, "Strike"));

		// Menu big dialog ("Dialog" in the menu).
		Host.ClipEvents.Add(new ClipEvent("in=true", "MenuBigDialog", 0.5f, false, "DialogIn"));
		Host.ClipEvents.Add(new ClipEvent("in=false", "MenuBigDialog", 0.5f, false, "DialogOut"));

		// Battle dialog.
		Host.ClipEvents.Add(new ClipEvent("in=true", "Dialog", 0.1f, false, "DialogIn"));
		Host.ClipEvents.Add(new ClipEvent("in=false", "Dialog", 0.5f, false, "DialogOut"));

		// Level cube ("Cube").
		Host.ClipEvents.Add(new ClipEvent("in=true", "LevelSelectCube", 1f, false, "Enable"));
		Host.ClipEvents.Add(new ClipEvent("in=false", "LevelSelectCube", 0.1f, false, "Disable"));

		// Medal: refreshed as it slides in, for the face the cube stopped at.
		Host.ClipEvents.Add(new ClipEvent("in=true", "Medal", 0.1f, false, "ChangeMedal"));

		// Gem lock: its sprite child (with the Animation) removes the lock after unlocking or blowing up.
		Host.ClipEvents.Add(new ClipEvent("clip:gemdDeLocked", "Child", 0.5f, false, "DeytroyParent"));
		Host.ClipEvents.Add(new ClipEvent("clip:GemLockBum", "Child", 0.5f, false, "DeytroyParent"));

		// Default clips, played from the moment the animator is there and enabled: the intro (swords, music, then the menu),
		// the credits (each logo 5 s, the certificate 8 s, then the thanks), the difficulty chooser's slide out (its animator is
		// switched on by the choice).
		Host.ClipEvents.Add(new ClipEvent("default", "musicStarter", 1f, false, "StrtSwordSound"));
		Host.ClipEvents.Add(new ClipEvent("default", "musicStarter", 2f, false, "StrtMusic"));
		Host.ClipEvents.Add(new ClipEvent("default", "Splash", 4f, false, "End"));
		Host.ClipEvents.Add(new ClipEvent("default", "Finale", 1f, false, "ShowBELNODOR"));
		Host.ClipEvents.Add(new ClipEvent("default", "Finale", 6f, false, "ShowWELRAVIA"));
		Host.ClipEvents.Add(new ClipEvent("default", "Finale", 11f, false, "ShowBRANELOR"));
		Host.ClipEvents.Add(new ClipEvent("default", "Finale", 16f, false, "ShowSTT"));
		Host.ClipEvents.Add(new ClipEvent("default", "Finale", 25f, false, "WriteThanks"));
		Host.ClipEvents.Add(new ClipEvent("default", "DifficultySelection", 1f, false, "IsOut"));
	}
}
