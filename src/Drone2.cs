/// <summary>
/// A drone type with only the fields shared by Drone.
/// </summary>
public class Drone2 : Drone {
}
