/*
 * Stores the game settings and three save slots in one binary file. SaveData holds per-slot
 * Evolution, StageInformation and GameHistory objects plus an opened flag, and currentGame picks
 * which slot the Current properties return. Save writes the object with BinaryFormatter through
 * ISerializable. Load reads the file into a temporary SaveData and copies its fields into this
 * instance. VersionDeserializationBinder resolves the stored type names against the running
 * assembly. The Music and Sounds setters also push volume into the scene, so Load needs the Musics
 * and Sounds objects present.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
 
/// <summary>
/// Ignores the assembly name recorded in the stream and looks the type up in the executing
/// assembly, so stored names bind to the current build's types.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
    public VersionDeserializationBinder() : base() { }
 
    /// <summary>
    /// Only consulted when reading: setting this binder in Save does not change how types are
    /// written. Returns null when either name is empty, and Type.GetType gives null for a name the
    /// executing assembly lacks.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            Type typeToDeserialize = null;
 
            // Resolve every type against the currently executing assembly.
            
                String exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;
 
                // The following line of code returns the type.
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}",
                    typeName, exeAssembly));
           
 
            return typeToDeserialize;
        }
 
        return null;
    }
}

    /// <summary>
    /// Static fields such as DevelopFunctionsON and the level counts are not stored; the file holds
    /// only what GetObjectData writes.
    /// </summary>
    [System.Serializable]
	public class SaveData  : ISerializable
	{
		private float music;

		private float sounds;
        public bool showInfo;
        public bool vibrate;
        /// <summary>
        /// Holds the active slot, 1 to 3. The Current properties return null for any other value.
        /// </summary>
        private int currentGame;

        public bool isDemo;

        /// <summary>
        /// A developer switch that is never saved; DeleteSlot and Store read it.
        /// </summary>
        public static bool DevelopFunctionsON;

        private bool opened1;
        private bool opened2;
        private bool opened3;

        private Evolution evolution1;
        private Evolution evolution2;
        private Evolution evolution3;

        private StageInformation stages1;
        private StageInformation stages2;
        private StageInformation stages3;

        private GameHistory history1;
        private GameHistory history2;
        private GameHistory history3;

        /// <summary>
        /// Resolved through PlatformDependent.PathForDocumentsFile; Load and Save share it.
        /// </summary>
        private String filename = "BELNODOR.save";

        public static readonly int demoLevels = 3;
        public static readonly int finishedLevels = 7;
        public static readonly int allLevels = 10;

        /// <summary>
        /// Sets fields directly instead of through the Music and Sounds setters, so building a
        /// SaveData touches no scene objects. CurrentGame goes through its property, which also
        /// marks slot 1 as opened.
        /// </summary>
        public SaveData()
        {
            this.CurrentGame = 1;
            this.isDemo = true;
            this.music = 1.0F;
            this.sounds = 1.0F;
            this.showInfo = false;
            this.vibrate = false;
            evolution1 = new Evolution(false);
            evolution2 = new Evolution(false);
            evolution3 = new Evolution(false);
            stages1    = new StageInformation(false);
            stages2    = new StageInformation(false);
            stages3    = new StageInformation(false);
            history1 = new GameHistory(false);
            history2 = new GameHistory(false);
            history3 = new GameHistory(false);
        }

        /// <summary>
        /// Called by BinaryFormatter. Each key must match one written in GetObjectData, including
        /// the volume stored under sound, or GetValue throws a SerializationException.
        /// </summary>
        public SaveData(SerializationInfo info, StreamingContext ctxt)
        {
            this.music = (float)info.GetValue("music", typeof(float));
            this.sounds = (float)info.GetValue("sound", typeof(float));
            this.showInfo = (bool)info.GetValue("showInfo", typeof(bool));
            this.vibrate = (bool)info.GetValue("vibrate", typeof(bool));
            
            this.isDemo = (bool)info.GetValue("isDemo", typeof(bool));
            this.currentGame = (int)info.GetValue("currentGame",typeof(int));

            this.opened1 = (bool)info.GetValue("opened1",typeof(bool));
            this.opened2 = (bool)info.GetValue("opened2",typeof(bool));
            this.opened3 = (bool)info.GetValue("opened3",typeof(bool));

            this.evolution1 = (Evolution)info.GetValue("evolution1",typeof(Evolution));
            this.stages1 = (StageInformation)info.GetValue("stages1",typeof(StageInformation));
            this.history1 = (GameHistory)info.GetValue("history1",typeof(GameHistory));
            
            this.evolution2 = (Evolution)info.GetValue("evolution2",typeof(Evolution));
            this.stages2 = (StageInformation)info.GetValue("stages2",typeof(StageInformation));
            this.history2 = (GameHistory)info.GetValue("history2",typeof(GameHistory));
            
            this.evolution3 = (Evolution)info.GetValue("evolution3",typeof(Evolution));
            this.stages3 = (StageInformation)info.GetValue("stages3",typeof(StageInformation));
            this.history3 = (GameHistory)info.GetValue("history3",typeof(GameHistory));
         }

        /// <summary>
        /// Replaces a slot's progress with new objects and closes it; numbers outside 1 to 3 leave
        /// every slot as it was. Only slot 3 passes DevelopFunctionsON to the constructors.
        /// </summary>
        public void DeleteSlot(int num)
        {
            switch (num)
            {
                case 1:
                    evolution1 = new Evolution(false);
                    stages1 = new StageInformation(false);
                    history1 = new GameHistory(false);
                    opened1 = false;
                    break;
                case 2:
                    evolution2 = new Evolution(false);
                    stages2 = new StageInformation(false);
                    history2 = new GameHistory(false);
                    opened2 = false;
                    break;
                case 3:
                    evolution3 = new Evolution(SaveData.DevelopFunctionsON);
                    stages3 = new StageInformation(SaveData.DevelopFunctionsON);
                    history3 = new GameHistory(SaveData.DevelopFunctionsON);
                    opened3 = false;
                    break;
            }

            // Acts on the instance held in _Save.saveData, not necessarily this one, and runs for
            // any num.
            if (SaveData.DevelopFunctionsON == true)
            {
                _Save.saveData.isDemo = true;
            }
        }

        /// <summary>
        /// Returns false for any number outside 1 to 3.
        /// </summary>
        public bool IsOpened(int i)
        {
            switch (i)
            {
                case 1:
                    return opened1;
                case 2:
                    return opened2;
                case 3:
                    return opened3;
                default:
                    return false;
            }
        }

        public void setMusic(float val) 
        {
            Music = val;
        }

        public void setSound(float val) 
        {
            Sounds = val;
        }

		//meta Properties
		public float Music
        {
            get { return music; }
            // Stores the value and also sets the volume of each AudioSource on the Musics object
            // and its children. If that object is not found, the loop throws.
            set
            {
                this.music = value;
                GameObject musics = GameObject.Find("Musics");
                foreach (AudioSource music in musics.GetComponentsInChildren<AudioSource>())
                {
                    music.volume = value;
                }
            }
        }

        public float Sounds
        {
            get { return sounds; }
            // Works like Music, but for the Sounds object.
            set
            {
                this.sounds = value;
                GameObject sounds = GameObject.Find("Sounds");
                foreach (AudioSource sound in sounds.GetComponentsInChildren<AudioSource>())
                {
                    sound.volume = value;
                }
            }
        }

        public int CurrentGame
        {
            get
            {
                return currentGame;
            }

            // A value outside 1 to 3 changes neither currentGame nor any opened flag. Example: 2
            // makes slot 2 current and sets opened2, while 4 leaves both unchanged.
            set
            {
                if (value >= 1 && value <= 3)
                   currentGame = value;

                switch (value)
                {
                    case 1:
                        opened1 = true;
                        break;
                    case 2:
                        opened2 = true;
                        break;
                    case 3:
                        opened3 = true;
                        break;
                }
            
            }
        }

        /// <summary>
        /// Like CurrentStages and CurrentGameHistory, returns null when currentGame is outside 1 to
        /// 3.
        /// </summary>
        public Evolution CurrentEvolution
        {
            get {
                switch (currentGame)
                {
                    case 1:
                        return evolution1;
                    case 2:
                        return evolution2;
                    case 3:
                        return evolution3;
                    default:
                        return null;
                }
            }
        }
         
         
        public Evolution GetEvolution(int i)
        {
            switch (i)
            {
                case 1:
                    return evolution1;
                case 2:
                    return evolution2;
                case 3:
                    return evolution3;
                default:
                    return null;
            }
        }

        public StageInformation GetStages(int i)
        {
            switch (i)
            {
                case 1:
                    return stages1;
                case 2:
                    return stages2;
                case 3:
                    return stages3;
                default:
                    return null;
            }
        }

        public StageInformation CurrentStages
        {
            get
            {
                switch (currentGame)
                {
                    case 1:
                        return stages1;
                    case 2:
                        return stages2;
                    case 3:
                        return stages3;
                    default:
                        return null;
                }
            }
        }

        public GameHistory CurrentGameHistory
        {
            get
            {
                switch (currentGame)
                {
                    case 1:
                        return history1;
                    case 2:
                        return history2;
                    case 3:
                        return history3;
                    default:
                        return null;
                }
            }
        }

        public GameHistory GetGameHistory(int i)
        {
            switch (i)
            {
                case 1:
                    return history1;
                case 2:
                    return history2;
                case 3:
                    return history3;
                default:
                    return null;
            }
        }

		/// <summary>
		/// Writes one key per field; the Music and Sounds getters only return stored values, so
		/// writing has no scene effects. These keys and the deserialization constructor's keys must
		/// change together.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue ("music",this.Music);
			info.AddValue ("sound",this.Sounds);
            info.AddValue("showInfo", this.showInfo);
            info.AddValue("vibrate", this.vibrate);

            info.AddValue("isDemo", this.isDemo);
            info.AddValue("currentGame", this.currentGame);

            info.AddValue("opened1", this.opened1);
            info.AddValue("opened2", this.opened2);
            info.AddValue("opened3", this.opened3);

            info.AddValue("evolution1", this.evolution1);
            info.AddValue("stages1", this.stages1);
            info.AddValue("history1", this.history1);

            info.AddValue("evolution2", this.evolution2);
            info.AddValue("stages2", this.stages2);
            info.AddValue("history2", this.history2);

            info.AddValue("evolution3", this.evolution3);
            info.AddValue("stages3", this.stages3);
            info.AddValue("history3", this.history3);
        }

		/// <summary>
		/// Only FileNotFoundException is caught, and in that case this instance keeps its current
		/// values. Any other I/O or format error propagates.
		/// </summary>
		public void Load()
		{
			try
			{
				SaveData data = new SaveData();
				Stream openFileStream;
				BinaryFormatter deserializer;
				openFileStream = File.Open(PlatformDependent.PathForDocumentsFile (filename),FileMode.Open);
				deserializer = new BinaryFormatter ();
				deserializer.Binder = new VersionDeserializationBinder();
				data = (SaveData)deserializer.Deserialize(openFileStream);
				openFileStream.Close();
				
				// Goes through the setters so that the scene volumes match the loaded values.
				Music = data.music;
				Sounds = data.sounds;
                // CurrentGame also opens the loaded slot, but the opened flags copied after it
                // overwrite that with the saved values.
                CurrentGame = data.currentGame;
                showInfo = data.showInfo;
                vibrate = data.vibrate;

                isDemo = data.isDemo;

                opened1 = data.opened1;
                stages1 = data.stages1;
                evolution1 = data.evolution1;
                history1 = data.history1;

                opened2 = data.opened2;
                stages2 = data.stages2;
                evolution2 = data.evolution2;
                history2 = data.history2;

                opened3 = data.opened3;
                stages3 = data.stages3;
                evolution3 = data.evolution3;
                history3 = data.history3;
			}
			catch(FileNotFoundException)
			{
				Debug.Log ("New Save File");
			}
		}

		/// <summary>
		/// FileMode.Create replaces any existing file, so each Save rewrites all three slots in
		/// full.
		/// </summary>
		public void Save()
		{
			SaveData data = this;
			Stream openFileStream;
			BinaryFormatter serializer;
			openFileStream = File.Open(PlatformDependent.PathForDocumentsFile (filename), FileMode.Create);
			serializer = new BinaryFormatter ();
			serializer.Binder = new VersionDeserializationBinder();
			serializer.Serialize (openFileStream, data);
			openFileStream.Close();
		}
	}
