using UnityEngine;

/// <summary>
/// Esta clase almacena los datos de movimiento de las gemas
/// </summary>
public class Move {
	public GemPosition from;
	public GemPosition to;
	
	public Move(GemPosition from, GemPosition to)
	{
		this.from = from;
		this.to = to;
	}

	/// <summary>
	/// Builds new GemPosition objects from the coordinates rather than sharing existing ones.
	/// </summary>
	public Move(int fromX, int fromY, int toX, int toY)
	{
		from = new GemPosition(fromX, fromY);
		to = new GemPosition(toX, toY);
	}
}
