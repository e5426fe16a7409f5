using System;

/// <summary>
/// Spectral classes by the first letter of the type; Other is any other type, None a star whose
/// type was not given. One bit each, as for the planet classes.
/// </summary>
[Flags]
public enum StarClass
{
    Undefined = 0,
    O = 1,
    B = 2,
    A = 4,
    F = 8,
    G = 16,
    K = 32,
    M = 64,
    Other = 128,
    None = 256
}
