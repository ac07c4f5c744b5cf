/// <summary>
/// Coordinate space a position is given in.
/// </summary>
public enum ReletiveSpace {WORLD, SCREEN, LOCAL}
