/// <summary>
/// A cell of the grid: X counts columns from the left, Y rows from the bottom.
/// </summary>
public struct Point {
    public int X;
    public int Y;

    public Point(int x, int y) {
        X = x;
        Y = y;
    }

    public static Point operator +(Point a, Point b) {
        return new Point(a.X + b.X, a.Y + b.Y);
    }
}
