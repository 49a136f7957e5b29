// Side of the car a door or window is on.
public enum Side { Left, Right }
