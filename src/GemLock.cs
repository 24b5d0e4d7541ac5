using UnityEngine;
using System.Collections.Generic;
using System;

public class GemLock : BELNODORObject {

	SpriteRenderer lockSprite;						//Sprite de la cadena
	SpriteRenderer timerSprite;						//Sprite del numero de la bomba
	Animation anim;									//Animación de la cadena
	GemPosition pos;								//Posición de la gema
	bool bomb;										//La cerradura es de tipo bomba?
	DateTime start;									//Inicio de "Time Bomb"
	int delay;										//Segundos que resiste hasta explotar
	bool stopped;									//Estado que no permite el haver añadido o eliminado una cerradura mientras esta activa
	int lastSprite;									//Ultimo Sprite modificado

	static List<GemLock> locks;						//Lista de cerraduras de la jugada actual

	// Use this for initialization
	void Start () {
		SetUp ();
		lockSprite = base.GetComponentInChildren<SpriteRenderer> ();
		anim = base.GetComponentInChildren<Animation>();
		// The second SpriteRenderer found under this object is taken as the countdown digit; the
		// first is the chain itself, so child order in the prefab matters.
		timerSprite = base.GetComponentsInChildren<SpriteRenderer> ()[1];
	}

	/// <summary>
	/// Guards SetUp so the shared list is created once and survives across instances; Restart
	/// clears it rather than replacing it.
	/// </summary>
	private static bool setted = false;				//Es utilizado para iniciar la lista una unica vez
	/// <summary>
	/// Inicia la lista si no lo ha hecho anteriormente
	/// </summary>
	private static void SetUp()
	{
		if (!setted) 
		{
			locks = new List<GemLock>();

			setted = true;
		}
	}

	/// <summary>
	/// Añade una cadena de tipo Normal o Bomba, si no cuenta con enumeración de segundos (Normal),
	/// si el campo de segundos no se deja vacio es de tipo Bomba.
	/// Para una cadena tipo normal setear los segundos bomba a "-1" (Menos Uno).
	/// </summary>
	/// <param name="g"></param>
	public static void NewLock(Gem g, GemPosition pos, int delay)
	{
		// Called again here because NewLock can run before any GemLock's Start has created the
		// list.
		SetUp ();

		//Instanciamos el prefab del objeto dependiendo de si la cara de la gema se encuentra
		//hacia arriba o hacia abajo
		GameObject newGemLock = Instantiate(g.OrientationUp ? GameObject.Find("GemLockUp") : GameObject.Find("GemLockDown")) as GameObject;
		//Igualamos al interior de la gema para estar en el lugar apropiado
		newGemLock.transform.parent = g.transform;
		newGemLock.transform.localPosition = new Vector3(0,0,0);
		newGemLock.transform.localScale = new Vector3(1,1,1);

		GemLock newGemLock2 = newGemLock.GetComponent <GemLock> ();
		//Enlazamos los objetos
		newGemLock2.lockSprite = newGemLock.GetComponentInChildren<SpriteRenderer> ();
		newGemLock2.anim = newGemLock.GetComponentInChildren <Animation>();
		// Index 1 must match the child order relied on in Start, or the digit and the chain sprite
		// swap roles.
		newGemLock2.timerSprite = newGemLock.GetComponentsInChildren <SpriteRenderer> ()[1];
		//Reproducimos la animación para el cierre de la cadena
		newGemLock2.anim.Play ("gemLocked");
		//Se le da visibilidad al objeto de la cadena
		newGemLock2.lockSprite.enabled = true;

		//Si los segundos fueron definidos, la cerradura tendra un tiempo que detonará el poder de la gema en cuestión
		newGemLock2.bomb = delay >0;
		if (newGemLock2.bomb) {
			//Tiempo de inicio de la bomba
			newGemLock2.start = DateTime.Now;
			//Segundos de retardo en el que explotará
			newGemLock2.delay = delay;
			//El rastreo de la cerradura no se encuentra detenido 
			newGemLock2.stopped = false;
			//Último Sprite en ser modificado
			newGemLock2.lastSprite = -1;
		}
		// The digit is shown only for bomb locks; a plain lock keeps its timer fields at their
		// defaults and Update skips it.
		newGemLock2.timerSprite.enabled = newGemLock2.bomb;
		//Posición de la cerradura
		newGemLock2.pos = pos;
		//Se añade la cerradura a la lista de jugada
		locks.Add (newGemLock2);
		//Se reproduce el sonido
		GameObject.Find ("Lock").GetComponent<AudioSource> ().Play ();

		//Se señala al Narrador que la gema ha sido bloqueada
		Stage.Tutorial(TutorialEvent.GEM_LOCKED, null);
	}

	/// <summary>
	/// Restaura el nivel limpiando la lista y destruyendo las cerraduras que hayan podido quedar activas.
	/// </summary>
	public static void Restart() 
	{
		// An entry whose object is already gone is skipped, so every lock still there is destroyed;
		// the catch lets the list be cleared regardless.
		try
		{
			//Eliminamos las cerraduras
			for (int i = locks.Count - 1; i >= 0; i--) 
			{
				if (locks[i] != null)
					Destroy(locks[i].gameObject);
			}
		}
		catch (Exception){}
		//Limpiamos la lista
		locks.Clear ();
	}

	/// <summary>
	/// Revisa la lista de cerraduras y notifica si la posición indicada
	/// se encuentra con la cerradura activa.
	/// </summary>
	/// <returns><c>true</c>, si la posición recibida se encuentra con cerradura<c>De lo contrario false</c>.</returns>
	public static bool IsLocked(int x, int y)
	{
		foreach (GemLock i in locks) 
		{
			//Revisión de posición
			if(i.pos.Equals(x,y))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Cambia la posición de una cerradura, de conocerse el lugar anterior y la posición nueva
	/// </summary>
	public static void ChangePos(int x, int y, GemPosition newPos)
	{
		foreach(GemLock i in locks)
		{
			// Only the first lock at the old coordinates moves; a second lock at the same spot
			// keeps its old position.
			if(x == i.pos.x && y == i.pos.y)
			{
				i.pos = newPos;
				break;
			}
		}
	}

	public static void Stop(int x, int y)
	{
	}

	/// <summary>
	/// Elimina la cadena, de conocer las coordenadas de la posición de la gema exacta y si cuenta con una
	/// cadena activa.
	/// </summary>
	public static void Delete(int x, int y)
	{
		// Stops after the first match because Delete(bool) removes the entry from the list being
		// indexed.
		for (int i = 0; i < locks.Count; i++) 
		{
			if(locks[i].pos.x == x && locks[i].pos.y == y)
			{
				locks[i].Delete (false);
				break;
			}
		}
	}

	/// <summary>
	/// Elimina la cadena y relocaliza la animación de eliminación de la cadena
	/// </summary>
	/// <param name="exp">Si recibe "true" la cadena tiene un estatus de explotar
	/// el despliegue de la animación se regirá al tipo de cadena "Time Bomb" </param>
	void Delete(bool exp)
	{
		// Set before the animation so Update stops counting down and cannot trigger a second
		// explosion.
		stopped = true;
		// Removing here makes IsLocked report the position free at once, even while the unlock
		// animation still plays.
		locks.Remove (this);

		if (!exp) 
		{
			anim.Play ("gemdDeLocked");
		} 
		else 
		{
			anim.Play ("GemLockBum");
		}
	}

	/// <summary>
	/// Se manda a llamar cuando la cadena ha sido eliminada del nivel y se notifica al narrador
	/// </summary>
	public void Unlocked()
	{
		Stage.Tutorial(TutorialEvent.GEM_UNLOCKED, null);
	}

	// Update is called once per frame
	void Update () {
		// Si la cadena es de tipo TimerBomb, las gemas bloqueadas por ella comenzaran a contabilizar el
		// tiempo desde que han sido bloqueadas y notificar a la cadena cuando haya explotado y asignar
		// el sprite correspondiente
		if (bomb && !stopped) 
		{
			//Se contabiliza el tiempo que ha transcurrido desde que fue bloqueada.
			float rate = (float)((DateTime.Now - start).TotalSeconds) / delay;
			//Linea de código para ajustar el número de sprite que se mostrará dependiendo del porcentaje de espera de la bomba
			int sprite = (int)(0.5f + rate*11);
			//Si el del sprite a presentar es mayor a 9 significa que la bomba está lista para explotar 
			//por lo tanto  se indica que seleccione alguno de los números siguientes, estos desplegaran que la bomba explota
			//y se encontrará con su cara numerica.
			//En caso de que la iteración se encuentre en o por encima de 50ms se le atribuira el sprite con el número 0
			//y de lo contrario el número 9, esto hará que se simule una ligera animación del marcador el próximo número
			//por debajo con respecto al avance del tiempo.
			sprite = sprite >= 10 ? (DateTime.Now.Millisecond%100 >= 50 ? 0 : 9) : sprite;

			//Si el tpo se terminó , la bomba sera eliminada, se asigna el sprite del número 0
			//y notifica a la gema que la cadena terminó y ahora libera al espacio a la gema
			if(rate >= 1)
			{
				Delete (true);
				sprite = 0;
				StartCoroutine(GemFrame.Wave(pos.x, pos.y, false));
			}

			//Si el actual Sprite es diferente al anterior
			if(lastSprite != sprite)
			{
				//Se sobreescribe el número de Spirte
				lastSprite = sprite;
				//Se asigna el nuevo Sprite.
				timerSprite.sprite = Resources.Load (sprite + "BombCountDown", typeof(Sprite)) as Sprite;
			}

		}
	}
}
