/*
 * An integer grid coordinate that moves one cell per direction. Up decreases y and down increases
 * y.
 */
using UnityEngine;

public struct Point
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public void move(EDirection direction)
	{
		switch (direction) 
		{
		case EDirection.left: x--; break;
		case EDirection.up: y--; break;
		case EDirection.right: x++; break;
		case EDirection.down: y++; break;
		}
	}

	/// <summary>
	/// Like move, but the result is clamped. Below minX or minY the value becomes the minimum.
	/// Reaching maxX or maxY counts as exceeded and leaves the value at the maximum. For example,
	/// x=4 with maxX=5 moving right gives x=5 and limitExceded=true.
	/// </summary>
	public void move(EDirection direction, int minX, int maxX, int minY, int maxY, out bool limitExceded)
	{
		limitExceded = false;
		switch (direction) {
		case EDirection.left:
			x--;
			if (x < minX)
			{
				limitExceded = true;
				x = minX;
			}
			break;
		case EDirection.up:
			y--;
			if (y < minY)
			{
				limitExceded = true;
				y = minY;
			}
			break;
		case EDirection.right:
			x++;
			if (x >= maxX)
			{
				limitExceded = true;
				x = maxX;
			}
			break;
		case EDirection.down:
			y++;
			if (y >= maxY)
			{
				limitExceded = true;
				y = maxY;
			}
			break;
		}
	}

	public override string ToString()
	{
		return (x+","+y);
	}

	/// <summary>
	/// Two points are equal when both coordinates match.
	/// </summary>
	public static bool operator ==(Point p1, Point p2)
	{
		return (p1.x == p2.x && p1.y == p2.y);	
	}
	
	public static bool operator !=(Point p1, Point p2)
	{
		return (p1.x != p2.x || p1.y != p2.y);	
	}
}
