/// <summary>
/// Callback signatures returning nothing, taking no argument, one int or two ints.
/// </summary>
public delegate void Delegate_Void();
public delegate void Delegate_Void_SetInt(int _num);
public delegate void Delegate_Void_SetInt2(int _num, int _num2);
