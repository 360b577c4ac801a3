/// <summary>
/// The ball types, in the order of the saved IDBall 0 to 6.
/// </summary>
public enum Properties_Ball
{
    Normal,
    Fire,
    Ice,
    Thunder,
    Dark,
    Light,
    Plant
}
