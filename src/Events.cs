/// <summary>
/// Delegate for callbacks that receive one float value.
/// </summary>
public delegate void SetValue (float val);
