using UnityEngine;
using System.Collections;
using System;

public class GemTable : BELNODORObject {
	/// <summary>
	/// Setting this value also redraws the spell icon, so assigning it has a visible effect.
	/// </summary>
	public static int OnlySpell
	{
		get{return onlySpell;}
		set{
			onlySpell = value;
			showSpellIcon(GetSpellType());
		}
	}

	/// <summary>
	/// Goes false once the table holds maxGems gems; it is set true again by Cancel, Restart and
	/// the end of StartMagic.
	/// </summary>
	private static bool enableAdd = true;
	GameObject startMagicEffect1, startMagicEffect2, startMagicEffect3, startMagicEffectFail;
	static GameObject freeze;
	static bool freesed;

	GemFrame gemFrame;
	GamePlace gamePlace;
	#region Moving between Table and GemFrame of the Gem
	class MoovingGem
	{
		public GameObject tableGem;
		//Gem data
		public int type;
		public int value;
		public bool orientationUp;
		//Moving data
		public bool mooving;
		public DateTime moveBeginTime;
		public float originalX;
		public float originalY;
		public float originalScale;
		public float beginX;
		public float beginY;
		public float beginScale;
		public float beginRotation;
		public float LastMovingRate;
		public float difX;
		public float difY;
		public float difZ;
		public float difScale;
		public float difRotation;
		public float difShadowScale;
		//Constructors
		public MoovingGem(GameObject g)
		{
			tableGem = g;
			moveBeginTime = DateTime.Now;
			mooving = false;
		}
	}
	static MoovingGem gem1;
	static MoovingGem gem2;
	static MoovingGem gem3;
	#endregion

	/// <summary>
	/// Derived from the current stage in SetNumberOfStones; AddGem compares gemsIn against it.
	/// </summary>
	static int maxGems;	//Number of gems on the table
	/// <summary>
	/// Counts gems placed; gem1..gem3 are filled in that order, so only the first gemsIn slots hold
	/// meaningful data.
	/// </summary>
	static int gemsIn;	//Number of gems in the table

	//Hack para simular que todas las gemas son la misma. La primera gema determina el tipo.
	public static int onlySpell = 0;

	static Animator Spell_Non;
	static Animator Spell_NotUsable;
	static Animator Spell_Water;
	static Animator Spell_Fire;
	static Animator Spell_Eart;
	static Animator Spell_Life;
	static Animator Spell_Air;
	static Animator Spell_Lightning;
	static Animator Spell_Poison;
	static Animator Spell_Sword;
	static Animator Spell_Freese;
	static Animator Spell_Hypno;
	static Animator Spell_Guardian;
	static Animator Spell_Shield;
	static Animator Spell_Dragon;
	static Animator Spell_Phoenix;
	static Animator Spell_Mud;
	static Animator Spell_Serenity;

	/// <summary>
	/// The gemsIn value seen on the previous frame, so the cancel button is toggled only when the
	/// count changes.
	/// </summary>
	int last;
	static bool locked;

	// Use this for initialization
	new void Start () 
	{
		startMagicEffect1 = GameObject.Find("StartMagicEffect1");
		startMagicEffect2 = GameObject.Find("StartMagicEffect2");
		startMagicEffect3 = GameObject.Find("StartMagicEffect3");
		startMagicEffectFail = GameObject.Find("StartMagicEffectFail");
		freeze = base.gameObject.transform.Find("GemTableFreeze").gameObject;
		freesed = false;

		SetNumberOfStones();

		Spell_Non = GameObject.Find("SpellIcon").GetComponent<Animator>();
		Spell_NotUsable = GameObject.Find("not_usable_icon").GetComponent<Animator>();
		Spell_Water = GameObject.Find("water_icon").GetComponent<Animator>();
		Spell_Fire= GameObject.Find("fire_icon").GetComponent<Animator>();
		Spell_Eart = GameObject.Find("earth_icon").GetComponent<Animator>();
		Spell_Lightning = GameObject.Find("lightning_icon").GetComponent<Animator>();
		Spell_Life = GameObject.Find("heal_icon").GetComponent<Animator>();
		Spell_Air= GameObject.Find("wind_icon").GetComponent<Animator>();
		Spell_Poison = GameObject.Find("poisen_icon").GetComponent<Animator>();
		Spell_Sword = GameObject.Find("sword_icon").GetComponent<Animator>();
		Spell_Freese = GameObject.Find("freeze_icon").GetComponent<Animator>();
		Spell_Hypno= GameObject.Find("hypnotise_icon").GetComponent<Animator>();
		Spell_Guardian = GameObject.Find("guardian_icon").GetComponent<Animator>();
		Spell_Shield = GameObject.Find("shield_icon").GetComponent<Animator>();
		Spell_Dragon= GameObject.Find("dragon_icon").GetComponent<Animator>();
		Spell_Phoenix = GameObject.Find("phoenix_icon").GetComponent<Animator>();
		Spell_Mud = GameObject.Find("mud_icon").GetComponent<Animator>();
		Spell_Serenity = GameObject.Find("serenity_icon").GetComponent<Animator>();
	}

	/// <summary>
	/// Ajusta el número de gemas que puede conecter la mesa
	/// </summary>
	public void SetNumberOfStones()
	{
		//Se obtiene el número maximo de gemas que la mesa puede soportar

		maxGems = StageInformation.stonePlace[_Save.saveData.CurrentStages.currentStage];
		
		//En caso de estár en el nivel 6, que se llego hasta el seis (6) y no se encuentre en tutorial
		//las gemas debend er solo una (1)
		if(_Save.saveData.CurrentStages.currentStage == 5 && GamePlace.Mode == GameMode.CHALLENGE)
		{
			// Stage index 5 in challenge mode is forced to a single gem slot, whatever the stage
			// table says.
			maxGems = 1;
		}

		//Se habilitan los ornamentos visuales que se muestran en la mesa sinceramente no se entiende el
		//por qué, tal parece que simplemente alinea las gemas dentro de la mesa.
		GameObject oT1 = GameObject.Find("GemTableOrnamentic1");
		GameObject oT2 = GameObject.Find("GemTableOrnamentic2");
		
		// Ornament 1 shows only with one slot, ornament 2 with one or two, so they cover the
		// unused slots.
		oT1.GetComponent<Renderer>().enabled = maxGems == 1;
		oT2.GetComponent<Renderer>().enabled = maxGems <= 2;
	}

	/// <summary>
	/// Reinicia el nivel desconectando las gemas enlazadas y dejando la mesa sin gemas.
	/// </summary>
	public void Restart()
	{
		gemsIn = 0;
		OnlySpell = 0;

		enableAdd = true;
		
		// Alpha 0 hides each table gem without deactivating it, so its components stay reachable
		// by the static methods.
		gem1.tableGem.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0);
		gem2.tableGem.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0);
		gem3.tableGem.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0);

		showSpellIcon(-1);
		SetNumberOfStones();
		Unlock();
		CancelButton.Unlock();
		Wizard.Freeze(false);
	}

	/// <summary>
	/// Establece los valores de la mesa, dependiendo del tamaño de la pantalla
	/// tomando como referencia al enfoque obtenido de GemFrame, GamePlace y la
	/// resolución del dispositivo.
	/// Se re calculan las proporciones de la mesa y de las gemas
	/// </summary>
	public void SetSize()
	{
		#region Moving Gem
		// Runs the base setup first; the gem slots are built here rather than in Start, so SetSize
		// must run before Restart, AddGem or Update use them.
		base.Start();
		gem1 = new MoovingGem(GameObject.Find("TableGem1"));
		gem2 = new MoovingGem(GameObject.Find("TableGem2"));
		gem3 = new MoovingGem(GameObject.Find("TableGem3"));
		#endregion

		gamePlace = GameObject.Find ("Gameplace").GetComponent<GamePlace> ();
		gemFrame  = GameObject.Find ("GemFrame").GetComponent<GemFrame> ();

		Rect rectGamePlace = gamePlace.getScreenSpace ();
		Rect rectGemFrame = gemFrame.getScreenSpace ();
		Rect tableRect = getScreenSpace ();

		//En primer lugar se redimencionan las mesas en cuanto a las probabilidades de
		//localización a la izquierda de la gema central y a su vez de ajustarse de forma
		//que no genere errores visuales que la mesa sobrepase la gema central
		float width = (screenWidth - rectGemFrame.width*0.27f)/2.2f;
		float height= rectGemFrame.height*0.65f;

		// Shrinks whichever side overflows so the table keeps its own aspect ratio; e.g. a 2:1
		// table with width 200 and height 150 becomes 200 by 100.
		if (width <= height* (tableRect.width/tableRect.height)) 
		{
			height = tableRect.height / tableRect.width * width;
		} else {
			width = tableRect.width / tableRect.height * height;
		}
			
		//Se obtiene la posición de la Mesa
		float x = (screenWidth - rectGemFrame.width*0.28f)/4.1f;
		float y =  rectGamePlace.height + (screenHeight - rectGamePlace.height)*0.06f;

		//Esta fución recibe los valores calculados de la posición de la mesa
		setScreenSpace (x, y, width, height);

		SetOrnamentsSize ();

		//Hack mesa: Almacena en la mesa el tamaño y posición de las gemas para realizar la animación
		//cuando se va a colocar una gema en la mesa.
		#region Moving Gem
		gem1.originalX = gem1.tableGem.transform.position.x;
		gem1.originalY = gem1.tableGem.transform.position.y;
		gem1.originalScale = gem1.tableGem.transform.localScale.x;
		gem2.originalX = gem2.tableGem.transform.position.x;
		gem2.originalY = gem2.tableGem.transform.position.y;
		gem2.originalScale = gem2.tableGem.transform.localScale.x;
		gem3.originalX = gem3.tableGem.transform.position.x;
		gem3.originalY = gem3.tableGem.transform.position.y;
		gem3.originalScale = gem3.tableGem.transform.localScale.x;
		#endregion
	}

	/// <summary>
	/// Añade o resta la altura y anchura de los ornamentos dependiendo de los tamaños y posición
	/// de cada uno dependiendo lado izquierdo/derecho and arriba/abjao.
	/// </summary>
	public void SetOrnamentsSize()
	{
		//Se obtiene el tamaño y posición de cada uno de los ornamentos y de manera ajustada al tamaño de la mesa.
		BELNODORObject oLeft = GameObject.Find("OrnamentLeft").GetComponent<BELNODORObject>();
		Rect rectLeft = oLeft.getScreenSpace();
		BELNODORObject oRight = GameObject.Find("OrnamentRight").GetComponent<BELNODORObject>();
		GamePlace GPlace = GameObject.Find("Gameplace").GetComponent<GamePlace>();
		Rect rectGamePlace = GPlace.getScreenSpace();
		GemTable gTable = GameObject.Find("GemTable").GetComponent<GemTable>();
		Rect rectGTable = gTable.getScreenSpace();

		// Ornaments are half the table width; the height grows with the same ratio only when that
		// is wider than the current ornament.
		float width = rectGTable.width*0.5f;
		float height = rectLeft.height;

		if(width >= rectLeft.width)
		{
			height = width/rectLeft.width * rectLeft.height;
		}


		//En caso de que se encuentre en un aparato con proporciones de pantalla muy extensa
		//el ajuste del tamaño no sea desmesurado por la correlación a la base de altura, el la función
		//BELNODORObject se ajusta las proporciones de la altura esperada por el área vertical de pantalla HD.
		//por lo cual si se genera una anomalía la guía del tamaño de la pantalla se verá alterada por la anatomía
		//del ornato trayendo una percepción desmesurada en tamaño, esto se corrige al adicionarle el factor
		//bajo la definición de la relación de lo antes dicho entre PantallaHD/PantallaActual
		float offsetSeparator = (screenWidth*0.65f - screenHeight)*0.5f;
		// Wider screens scale the correction down to half, and the widest to a fifth of it, so the
		// ornaments do not drift too far.
		if (screenWidth * 0.6f > screenHeight)
		{
			offsetSeparator *= 0.5f;
			//Si el aparato lo permite, que la relación sea superior a 0.54f, 
			//para que no sea perceptible a la vista humana la diferencia,
			//si no se compesa la relación de forma general al ajuste matemático.
			if(screenWidth * 0.54f > screenHeight)
			{
				offsetSeparator *= 0.4f;
			}
		}

		//Se establece el tamaño del ornato.
		float yPos = (rectGamePlace.height + rectGTable.height)*1.19f - offsetSeparator;

		//Se estable la posición y la definición del tamaño, cabe comentar que el signo resta la anchura ó
		//la altura para poder invertir el lienzo proyectado por el ornato derecho.
		oLeft.setScreenSpace(0, yPos, width, height);
		// Negative width and height mirror the right ornament from the right screen edge.
		oRight.setScreenSpace(screenWidth, yPos, -width, -height);
	}

	/// <summary>
	/// Revisa en la mesa cuales gemas se encuentra cargadas y las asocia de menor
	/// a mayor entre 1-6
	/// </summary>
	/// <returns>Retorna el poder cargado</returns>
	public static int GetSpellType()
	{
		string spellTypes = String.Empty;
		// Gem types 1 to 6 are visited in ascending order, so letters always come out in a fixed
		// order and the same gems in any slot order give the same string. Type 6 adds no letter.
		for (int i = 1; i < 7; i++) 
		{
			bool found = false;
			if(gemsIn > 0 && gem1.tableGem.GetComponent<Gem>().Type == i)
				found = true;
			if(gemsIn > 1 && gem2.tableGem.GetComponent<Gem>().Type == i && !found)
				found = true;
			if(gemsIn > 2 && gem3.tableGem.GetComponent<Gem>().Type == i && !found)
				found = true;
			// A type present twice adds its letter once, so duplicate gems behave like one gem of
			// that kind.
			if(found)
			{
				switch(i)
				{
					case Gem.EARTH : spellTypes += "E"; break;
					case Gem.FIRE : spellTypes += "F"; break;
					case Gem.WATER : spellTypes += "W"; break;
					case Gem.AIR : spellTypes += "A"; break;
					case Gem.SOUL : spellTypes += "S"; break;
				}
			}
		}
		//Se inicia la variable como una incongruencia positiva
		//en caso de no obtener ninguna comparacion de las asociaciones
		//de las gemas.
		int result = 100;
		//Si la combinación de de la posición de cada gema cargada en la mesa
		//se asocia al poder, se collera dicho poder.
		//Cabe comentar que esta función se encuentra ligada a Wizard.
		//por la tanto el número de gemas marca un número cuyo valor es equivalente al poder.
		if(spellTypes == "E") result = Evolution.EARTH_SPIKES;
		else if(spellTypes == "F") result = Evolution.FIRE_BALL;
		else if(spellTypes == "W") result = Evolution.WATER_CANNON;
		else if(spellTypes == "A") result = Evolution.WIND;
		else if(spellTypes == "S") result = Evolution.HEAL;
		else if(spellTypes == "FE" && Evolution.IsAbilityUnlocked(Evolution.WEAPON)) result = Evolution.WEAPON;
		else if(spellTypes == "EA" && Evolution.IsAbilityUnlocked(Evolution.SHIELD)) result = Evolution.SHIELD;
		else if(spellTypes == "WA" && Evolution.IsAbilityUnlocked(Evolution.FREEZE)) result = Evolution.FREEZE;  //Freeze
		else if(spellTypes == "WF" && Evolution.IsAbilityUnlocked(Evolution.POISON)) result = Evolution.POISON;
		else if(spellTypes == "AS" && Evolution.IsAbilityUnlocked(Evolution.HYPNOSIS)) result = Evolution.HYPNOSIS;
		else if(spellTypes == "ES" && Evolution.IsAbilityUnlocked(Evolution.GOLEM_SPELL)) result = Evolution.GOLEM_SPELL;
		else if(spellTypes == "WS" && Evolution.IsAbilityUnlocked(Evolution.WATER_DRAGON)) result = Evolution.WATER_DRAGON;
		else if(spellTypes == "FA" && Evolution.IsAbilityUnlocked(Evolution.LIGHTNING)) result = Evolution.LIGHTNING;
		else if(spellTypes == "FS" && Evolution.IsAbilityUnlocked(Evolution.PHOENIX)) result = Evolution.PHOENIX;
		else if(spellTypes == "WE" && Evolution.IsAbilityUnlocked(Evolution.MUD)) result = Evolution.MUD;

		//Del mismo modo se toman más incongrencias positivas como segunda 
		//validación para asociar un poder.
		if (onlySpell != 0 && onlySpell != result) result = 100;

		//SPOT_START: 4
		if(_Save.saveData.CurrentStages.currentStage == 4 && GamePlace.Mode == GameMode.CHALLENGE && spellTypes.Length == 1)
			result = 100;
		
		//SUMMONGUARDIAN_TEST
		if(result == Evolution.GOLEM_SPELL && !SummonGuardian.Summonable)
			return 101; //You can't use this spell yet
		
		//WATER_MONSTER_SPAWN
		if(result == Evolution.WATER_DRAGON && !Water.Summonable)
			return 101;

		return result;
	}

	/// <summary>
	/// Animación y Sprites para los marcadores
	/// </summary>
	public static void showSpellIcon(int spellType)
	{
		// Any negative value, as passed on clearing, doubles the icon animation speed.
		Spell_Non.speed = spellType >= 0 ? 1: 2;
		Spell_NotUsable.speed = spellType >= 0 ? 1: 2;
		Spell_Water.speed = spellType >= 0 ? 1: 2;
		Spell_Fire.speed = spellType >= 0 ? 1: 2;
		Spell_Eart.speed = spellType >= 0 ? 1: 2;
		Spell_Lightning.speed = spellType >= 0 ? 1: 2;
		Spell_Life.speed = spellType >= 0 ? 1: 2;
		Spell_Air.speed = spellType >= 0 ? 1: 2;
		Spell_Poison.speed = spellType >= 0 ? 1: 2;
		
		// The "no spell" icon animates only when at least one gem is on the table, though its
		// renderer follows spellType alone.
		Spell_Non.SetBool("Active",spellType == 100 && gemsIn > 0);
		Spell_NotUsable.SetBool("Active",spellType == 101);
		Spell_Water.SetBool("Active",spellType == Evolution.WATER_CANNON);
		Spell_Fire.SetBool("Active",spellType == Evolution.FIRE_BALL);
		Spell_Eart.SetBool("Active",spellType == Evolution.EARTH_SPIKES);
		Spell_Life.SetBool("Active",spellType == Evolution.HEAL);
		Spell_Air.SetBool("Active",spellType == Evolution.WIND);
		Spell_Poison.SetBool("Active",spellType == Evolution.POISON);
		
		Spell_Sword.SetBool("Active",spellType == Evolution.WEAPON);
		Spell_Freese.SetBool("Active",spellType == Evolution.FREEZE);
		Spell_Hypno.SetBool("Active",spellType == Evolution.HYPNOSIS);
		Spell_Lightning.SetBool("Active",spellType == Evolution.LIGHTNING);
		
		Spell_Guardian.SetBool("Active",spellType == Evolution.GOLEM_SPELL);
		Spell_Shield.SetBool("Active",spellType == Evolution.SHIELD);


		Spell_Dragon.SetBool("Active",spellType == Evolution.WATER_DRAGON);
		Spell_Phoenix.SetBool("Active",spellType == Evolution.PHOENIX);
		Spell_Mud.SetBool("Active",spellType == Evolution.MUD);
		Spell_Serenity.SetBool("Active",spellType == Evolution.SERENITY);

		Spell_Non.GetComponent<SpriteRenderer>().enabled = spellType == 100;
		Spell_NotUsable.GetComponent<SpriteRenderer>().enabled = spellType == 101;
		Spell_Water.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.WATER_CANNON;
		Spell_Fire.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.FIRE_BALL;
		Spell_Eart.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.EARTH_SPIKES;
		Spell_Lightning.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.LIGHTNING;
		Spell_Life.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.HEAL;
		Spell_Air.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.WIND;
		Spell_Poison.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.POISON;
		Spell_Sword.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.WEAPON;
		Spell_Freese.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.FREEZE;
		Spell_Hypno.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.HYPNOSIS;
		Spell_Guardian.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.GOLEM_SPELL;
		Spell_Shield.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.SHIELD;
		Spell_Dragon.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.WATER_DRAGON;
		Spell_Phoenix.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.PHOENIX;
		Spell_Mud.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.MUD;
		Spell_Serenity.GetComponent<SpriteRenderer>().enabled = spellType == Evolution.SERENITY;

		showMarker (spellType);
	}
	
	/// <summary>
	/// Realiza la suma de los valores que poseen las gemas cargadas
	/// </summary>
	/// <returns>Retorna el poder mínimo que permite iniciar con los efectos y el texto
	/// de la animación de iniciar un spell</returns>
	private int getSpellValue()
	{
		// Values are added only for occupied slots, since empty slots keep stale data from earlier
		// turns.
		int value = 0;
		if(gemsIn > 0) value += gem1.tableGem.GetComponent<Gem>().Value;
		if(gemsIn > 1) value += gem2.tableGem.GetComponent<Gem>().Value;
		if(gemsIn > 2) value += gem3.tableGem.GetComponent<Gem>().Value;
		
		return value;
	}

	/// <summary>
	/// Inicia el spell
	/// </summary>
	IEnumerator StartMagic()
	{
		if(gemsIn != 0)
		{
			// The gem frame is disabled for the whole effect and enabled again only at the end of
			// the coroutine.
			GemFrame.Disable();

			//Se recibe el valor del spell y el spell a disparar
			int value = getSpellValue();
			int spellType = GetSpellType();

			int effect = 0;

			//Si el valor del spell es igual o superior a 18 el efecto neceario es el 3
			if (value >= 18)
			{
				effect = 3;
			//De lo contrario
			} 
			else if (value >= 9)
			{
				//Si el valor del spell es igual o superior a 9 el efecto neceario es el 2
				effect = 2;
			} 
			else 
			{
				//En caso de ser inferior a 9, el efecto neceario es el 1
				effect = 1;
			}

			//En caso de que el spell sea una incongruencia de validación 
			if (spellType == 100 || spellType == 101) 
			{
				//Se le asigna el efecto 0 que en el Switch lanza el efecto de la no asociación.
				effect = 0;
			} 
			else 
			{
				//En caso de ser correcta la asoiación el spell predefinido será iniciado.
				//Wizard sera el responsable de desplegar la magía y realizar las validaciones
				//de las probabilidades de cada spell y la posterior muestra de la escena del juego.
				Wizard.StartSpell(spellType, value);
				//Se comunica al narrador que el spell ha sido iniciado, posibles eventos de diálogos 
				//y especiales de los niveles.
				Stage.Tutorial(TutorialEvent.START_SPELL, spellType);
			}

			//Se asiga la cantidad de gemas similar a la que existia antes de ser cerradas las operaciones 
			int localGemsIn = gemsIn;
			//Se limpian las gemas asociadas
			gemsIn = 0;

			//Se realiza un acercamiento a ciertos parámetros dependiendo del valor del spell.
			switch(effect)
			{
				//En caso de no ser asociado correctamente el efecto fallido sera activado con 0.26f segundos
				//de espera.
				case 0:
				{
					startMagicEffectFail.GetComponent<ParticleSystem>().Play ();
					yield return new WaitForSeconds (0.26f);
					break;
				}
				//El primer efecto corresponde al uso básico del spell su espera de inicio será de 0.3 segundos.
				case 1:
				{
					startMagicEffect1.GetComponent<ParticleSystem>().Play ();
					yield return new WaitForSeconds (0.3f);
					break;
				}
				//El segundo efecto corresponde a un nivel superior del spell cuyo efecto ya es de mayor
				//interpretación artistica cuya espera será de 0.3 segundos.
				case 2:
				{
					startMagicEffect2.GetComponent<ParticleSystem>().Play ();
					yield return new WaitForSeconds (0.3f);
					break;
				}
				//El último efecto corresponde a la dernostración total del spell, cuenta con efectos donde lo principal es el espectáculo a la vista
				//del Jugador, cuenta con espera de 0.6 segundos.
				case 3:
				{
					//Activa la vibración del dispositivo en caso de ser posible.
					if(_Save.saveData.vibrate)
					{
						PlatformDependent.Vibrate(0.75f);
					}
					startMagicEffect3.GetComponent<ParticleSystem>().Play ();
					//En caso de ser este el show principal la camara despliega efectos de sacucimiento para desfigurar la vista y centrandola
					//en el efecto artistico de dicho spell.
					Camera.main.GetComponent<Animation>().Play ("camera");
					yield return new WaitForSeconds (0.6f);
					break;
				}
			}

			//La mejor operación de lo reciente, sirve como retroceso a las gemas una vez que serán marcadas para no ser desplegadas
			//durate el tiempo del efecto, para la limpieza total. Cabe comentar, que mientras se ejecuta la magia artistica, las gemas aún
			//no han sido eliminadasde su posición en la mesa la animación de eliminación de las gemas se efectuará dependiendo de la duración
			//de la animación/espera del efecto del poder a disparar.
			gem1.tableGem.GetComponent<Animation>().Play("gemout");
			if(localGemsIn > 1)
			{
				gem2.tableGem.GetComponent<Animation>().Play("gemout");
				if(localGemsIn > 2)
				{
					gem3.tableGem.GetComponent<Animation>().Play("gemout");
				}
			}

			//Limpiar las marcas de gemas.
			showSpellIcon(-1);
			
			//Se limpia la corutina y se reestablece el comportamiento normal de las marcas
			yield return new WaitForSeconds (0.12f);
			//Se realiza la validación para añadir elgemas a la mesa nuevamente
			GemFrame.Enable ();
			enableAdd = true;
		}
	}

	/// <summary>
	/// Se manda a llamar cuando el jugador da toque sobre la mesa de gemas, realizando una animación
	/// de las gemas de desconexión y realizando la operación de Restart() y Enable() de GemFrame
	/// </summary>
	void OnMouseDown()
	{
		if (!freesed && !locked) 
		{
			// The coroutine returns immediately with an empty table, but the marker is stopped
			// either way.
			StartCoroutine(StartMagic());
			GamePlace.StopMarker (false);
		}
	}

	/// <summary>
	/// Realiza llamada al iniciar el jugador cuando ha seleccionado una gema para que sea posicionada
	/// en la mesa, la gema debe seleccionarse desde GemFrame para capturar los parámetros y deponerla
	/// en la mesa, si la función devuelve circular el movimiento será detenido, de lo contrario se
	/// animará el movimiento de la gema desde el punto de partida a la posición de la mesa y se disparará restart
	/// a GemFrame que se encargara de reordenar las gemas sobrantes.
	/// </summary>
	/// <returns><c>true</c>, Si la gema fue añadida a la mesa <c>false</c> En caso contrario, cuenta con 3 gemas,
	/// o en el espacio disponible para la gema no posee atributos.</returns>
	public bool AddGem(Gem g)
	{
		//En caso de existir espacio la gema se coloca en la mesa
		if (enableAdd && !freesed) 
		{
			//Se asigna la gema seleccionada
			gemsIn++;

			//Se asigna la referencia a la ubicación de la gema dentro de la MESA
			MoovingGem mg;
			// gemsIn was already incremented, so 1 to 3 pick a slot; anything higher gets a
			// throwaway slot on a fresh object.
			switch(gemsIn)
			{
				case 1: mg = gem1;
					break;
				case 2:	mg = gem2;
					break;
				case 3: mg = gem3;
					break;
				default: mg = new MoovingGem(new GameObject()); 
					break;
			}

			//En caso de existir 3 gemas la posibilidad de añadirle gemas se anula hasta encontrarse en
			//un estado limpio de gemas.
			if(gemsIn >= maxGems)
			{
				enableAdd = false;
			}

			//Se capturan los valores y el atributo de orientación establecidos en la configuración de la gema
			//antes de ser cargadas en la mesa.
			mg.type = g.Type;
			mg.value = g.Value;
			// The first gem ends facing down and later ones up, whatever the dropped gem's
			// orientation; the dropped orientation is used only for the start of the animation.
			mg.orientationUp = gemsIn > 1;
			mg.tableGem.GetComponent<Gem>().setParams(mg.type, mg.value, g.OrientationUp);

			//Se Posiciona la gema y se le concede visibilidad
			mg.tableGem.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 1);

			//Se establece la posición y tamaño en el que el jugador solto la gema
			//para realizar la animación y reubicarse en la mesa.
			mg.beginX = g.GetComponentsInChildren<SpriteRenderer>()[0].transform.position.x;
			mg.beginY = g.GetComponentsInChildren<SpriteRenderer>()[0].transform.position.y;
			mg.beginScale = g.GetComponentsInChildren<SpriteRenderer>()[0].transform.localScale.x / 2; //WARNING!!!! ANDROID.
			// Converts the dropped gem's scale from gem-frame space into table space so the
			// animation starts at the size it had on screen.
			mg.beginScale /= transform.localScale.x;
			mg.beginScale *= gemFrame.transform.localScale.x;

			//Se valida la posición del ángulo de la gema cuando se encontraba
			//en la estancia GEMFRAME y se manda a llamar la orientación de la gema para que desde su inicio
			//se despliegue correctamente
			if (g.OrientationUp != mg.orientationUp) 
				mg.beginRotation = 180;
			else 
				mg.beginRotation = 0;

			//Muy importante, se realiza la captura de los datos de posición de inicio y final de las
			//animaciones, escala, y acercamiento de las gemas a la estancia fija de la mesa. el valor difZ
			//indica el valor de subida de la escala de las gema en la mesa
			mg.difX = mg.originalX - mg.beginX;
			mg.difY = mg.originalY - mg.beginY;
			// The moving gem starts at z -2.6 and rises by this amount to -2.1, the z that
			// endOfMoving sets.
			mg.difZ = 0.5f;
			mg.difScale = mg.originalScale - mg.beginScale;
			mg.difRotation = -mg.beginRotation;
			mg.difShadowScale = -0.2f;
			
			mg.moveBeginTime = DateTime.Now;
			mg.LastMovingRate = 0;
			
			mg.mooving = true;

			//Se revisa el marcador y gema asociada para mostrar el estado de las cargas de poder
			//acorde a lo que existe sobre la mesa
			int r = GetSpellType();
			showSpellIcon(r);

			//Se comunica al narrador para notificar que la gema ha sido introducida con exito en la mesa
			Stage.Tutorial(TutorialEvent.GEM_ADDED_TO_TABLE, new GemInfo(g.Type, g.Value));

			return true;
		}
		return false;
	}

	/// <summary>
	/// Indica que porcentaje a mostrar en la barra del marcador
	/// </summary>
	static void showMarker(int spellType)
	{
		// POISON, PHOENIX and FREEZE use the full marker range; GOLEM_SPELL uses a shorter range on its tutorial
		// stage.
		if (spellType == Evolution.POISON)
		{
			GamePlace.StartMarker(0, 1);
		} 
		else if (spellType == Evolution.PHOENIX)
		{
			GamePlace.StartMarker(0, 1);
		} 
		else if (spellType == Evolution.FREEZE)
		{
			GamePlace.StartMarker(0, 1);
		} 
		else if (spellType == Evolution.GOLEM_SPELL)
		{
			//Adjust the markers for the Summon Guardian spell, only on the first time que plays it
			if(_Save.saveData.CurrentStages.currentStage == 3 && GamePlace.Mode == GameMode.TUTORIAL)
				GamePlace.StartMarker(0.075f, 0.35f);
			else
				GamePlace.StartMarker(0.075f, 0.7f);
		}
		else
			GamePlace.StopMarker(true);
	}

	/// <summary>
	/// Realiza una animación y operación de desconexión de la gema con respecto a la mesa.
	/// esto en caso de no haberse cargado una gema correctamente, éste método le eliminará la
	/// presencia de la última gema cargada, si se trata de la primera gema fallida, el éste método
	/// no realizará ninguna operación.
	/// </summary>
	public static void Cancel ()
	{
		// Only slots 2 and 3 are animated; with one gem slot 3 plays and gemsIn still drops, even
		// to negative when it is zero.
		if (!freesed) 
		{
			//Se efectuar la animación de la desconexión de la gema de la mesa
			if (gemsIn == 2) {
				gem2.tableGem.GetComponent<Animation> ().Play ("gemout");
			} else {
				gem3.tableGem.GetComponent<Animation>().Play("gemout");
			}

			//Se decrementa el número de gemas cargadas
			gemsIn--;
			//Se le otorga la posibilidad de añadir gemas de forma normal para que el jugador pueda hacer
			//la selección correcta del número de gemas.
			enableAdd = true;
			//Se revisa el marcador y gema asociada para mostrar el estado de las cargas de poder
			//acorde a lo que existe sobre la mesa
			showSpellIcon (GetSpellType ());
		}
	}

	//Hack mesa
	/// <summary>
	/// Inicaliza el estado de animación de una gema cuando ha finalizado.
	/// </summary>
	/// <param name="mg">Gema actual que se encuentra moviendo</param>
	void endOfMoving(MoovingGem mg)
	{
		//Se detiene el movimiento y se reince la ubicación y la escala total de la gema.
		mg.mooving = false;
		mg.tableGem.transform.position = new Vector3(mg.originalX, mg.originalY, -2.1f);
		mg.tableGem.transform.localScale = new Vector3(mg.originalScale, mg.originalScale, 1);
		// The identity is the reset rotation before setParams applies the final orientation.
		mg.tableGem.transform.localRotation = new Quaternion(0,0,0,1);
		//Se genera el cambio de tamaño de la Gema en la mesa.
		mg.tableGem.GetComponent<Gem>().setParams(mg.type, mg.value, mg.orientationUp);
	}

	// Update is called once per frame
	void Update () 
	{
		//Se mueven las gemas durante el Update
		moveGem(gem1);
		moveGem(gem2);
		moveGem(gem3);

		//Evalua que cantidad de gemas se encuentran cargadas en la Mesa.
		if(last != gemsIn)
		{
			last = gemsIn;
			if(gemsIn >= 2)
			{
				CancelButton.In();
			}
			else
			{
				CancelButton.Out();
			}
		}
	}
	
	/// <summary>
	/// Congela la mesa para que no se puedan efectuar acciones
	/// </summary>
	public static void Freeze (bool b)
	{
		freeze.GetComponent<Animator>().SetBool("freeze", b);
		freesed = b;
	}

	/// <summary>
	/// El movimiento de las gemas se realiza de forma paralela, a la posición actual de la
	/// realización del movimiento y las animaciones de tamaño, rotación, traslado y tiempo
	/// </summary>
	/// <param name="mg">Gema a animador un movimiento</param>
	void moveGem(MoovingGem mg)
	{
		if (mg.mooving) 
		{
			//Se capta el tiempo actual de la animación de inicio
			TimeSpan timeSpan = (DateTime.Now - mg.moveBeginTime);
			//Duración de 0.4 segundos
			float totalTime = 0.4f;
			float rate = (float)((timeSpan.TotalSeconds / totalTime));
			//Se genera la proporción del avance de la gema a la mesa:
			//por debajo de la mitad (0.5) el avance es cúbico (x=0.5 ; x*x*x={0.125})
			//y a partir de ella el avance es lineal hasta llegar a 1.
			if(rate<0.5f)
				rate = (float)Math.Pow(rate, 3); //start moving to 0
			else
			{	rate*=1.75f; //De 0.875 a 1.75
				rate-= 0.75f; //De 0.125 a 1
			}

			//Proporción del avance, con relación a la posición y tamaño actual y el tamaño final de la gema dentro de la mesa.
			mg.tableGem.transform.position = new Vector3(mg.beginX+(mg.difX*rate), mg.beginY+(mg.difY*rate), -2.6f + (mg.difZ * rate));
			mg.tableGem.transform.localScale = new Vector3((mg.beginScale+(mg.difScale*rate)), (mg.beginScale+(mg.difScale*rate)), 1);
			// Rotation is applied incrementally by the change in rate since last frame, so the
			// total turn equals the difference even with uneven frames.
			mg.tableGem.transform.Rotate(new Vector3(0f,0f,-mg.difRotation * (rate-mg.LastMovingRate)));
			mg.LastMovingRate = rate; //Save the last Rate to modified it on the next repeat

			//Si el progreso es igual a un 100% se realiza comprueba de la terminación
			//y se prepara la gema con los datos correspondientes.
			if(rate >= 1)
			{
				// The last frame may overshoot past 1; endOfMoving snaps position, scale and
				// rotation to the exact final values.
				endOfMoving(mg); //STOP MOOVING
			}
		}
	}
	/// <summary>
	/// Bloquea la mesa
	/// </summary>
	public static void Lock() {
		// A locked table ignores taps, so no spell starts; adding and cancelling gems still work.
		locked = true;
	}
	/// <summary>
	/// Desbloquea la mesa
	/// </summary>
	public static void Unlock() {
		locked = false;
	}
}
