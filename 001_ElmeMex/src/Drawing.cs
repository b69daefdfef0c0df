using UnityEngine;

public class Drawing {
	public static Texture2D 		lineTex;
	
	/// <summary>
	/// Shifts both ends right by half the horizontal span and flips y from bottom-up to GUI
	/// top-down. For example, Start (100,50) and End (300,50) on a 600-high screen draw from
	/// (200,550) to (400,550).
	/// </summary>
	static public void  DrawLine_(Vector2 Start, Vector2 End, Color color_,float width_)
	{
		float half = (End.x - Start.x)*0.5f;
		Start.x += half;
		End.x += half;
		Start.y = Screen.height - Start.y;
		End.y = Screen.height - End.y;
		DrawLine(Start , End , color_ , width_);
	}
	
	
	/// <summary>
	/// Draw a line between two points of a specified size.
	/// </summary>
	/// <param name='rect'>
	/// A rectangle with point A as (X,Y) and point B as (X + width, Y + height)
	/// </param>
	static public void  DrawLine( Rect rect )
	{
		// Overloads without a color use GUI.contentColor, and those without a width use 1.
		DrawLine( rect, GUI.contentColor, 1.0f);
	}
	
	/// <summary>
	/// Draw a line between two points of a specified size with the specified color.
	/// </summary>
	/// <param name='rect'>
	/// A rectangle with point A as (X,Y) and point B as (X + width, Y + height)
	/// </param>
	/// <param name='color'>
	/// A color for the line
	/// </param>
	static public void  DrawLine( Rect rect, Color color )
	{
		DrawLine( rect, color, 1.0f);
	}
	
	/// <summary>
	/// Draw a line between two points of a specified size with the specified width.
	/// </summary>
	/// <param name='rect'>
	/// A rectangle with point A as (X,Y) and point B as (X + width, Y + height)
	/// </param>
	/// <param name='width'>
	/// The thickness of the line
	/// </param>
	static public void  DrawLine( Rect rect, float width )
	{
		DrawLine(rect, GUI.contentColor, width );
	}
	
	
	/// <summary>
	/// Draw a line between two points of a specified size with the specified color and width.
	/// </summary>
	/// <param name='rect'>
	/// A rectangle with point A as (X,Y) and point B as (X + width, Y + height)
	/// </param>
	/// <param name='color'>
	/// A color for the line
	/// </param>
	/// <param name='width'>
	/// The thickness of the line
	/// </param>
	static public void  DrawLine( Rect rect, Color color, float width )
	{
		// The rect's width and height act as the offset from point A to point B, so negative
		// values are allowed.
		DrawLine( new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
	}
	
	/// <summary>
	/// Draws a line between two points (A and B)
	/// </summary>
	/// <param name='pointA'>
	/// Starting point of the line
	/// </param>
	/// <param name='pointB'>
	/// Ending point of the line
	/// </param>
	static public void  DrawLine( Vector2 pointA, Vector2 pointB)
	{
		DrawLine( pointA, pointB, GUI.contentColor, 1.0f);
	}
	
	/// <summary>
	/// Draws a line between two points (A and B) with a specified color
	/// </summary>
	/// <param name='pointA'>
	/// Starting point of the line
	/// </param>
	/// <param name='pointB'>
	/// Ending point of the line
	/// </param>
	/// <param name='color'>
	/// Color of the line
	/// </param>
	static public void  DrawLine( Vector2 pointA, Vector2 pointB, Color color )
	{
		DrawLine( pointA, pointB, color, 1.0f);
	}
	
	/// <summary>
	/// Draws a line between two points (A and B) with a specified width
	/// </summary>
	/// <param name='pointA'>
	/// Starting point of the line
	/// </param>
	/// <param name='pointB'>
	/// Ending point of the line
	/// </param>
	/// <param name='width'>
	/// Thickness of the line
	/// </param>
	static public void  DrawLine( Vector2 pointA, Vector2 pointB, float width )
	{
		DrawLine( pointA, pointB, GUI.contentColor, width);
	}
	
	/// <summary>
	/// Draws a line between two points (A and B) with a specified color and width
	/// </summary>
	/// <param name='pointA'>
	/// Starting point of the line
	/// </param>
	/// <param name='pointB'>
	/// Ending point of the line
	/// </param>
	/// <param name='color'>
	/// Color of the line
	/// </param>
	/// <param name='width'>
	/// Thickness of the line
	/// </param>
	static public void  DrawLine( Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		Matrix4x4 Orimatrix = GUI.matrix;
		// Save the current GUI matrix, since we're going to make changes to it.
		// Generate a single pixel texture if it doesn't exist
		
		if (!lineTex) {
			// Created once and shared by every call; it is stretched to the line's size and tinted
			// through GUI.color.
			lineTex = new Texture2D(1, 1);
		}

		// Saved so the caller's tint is restored after drawing.
		Color origin = GUI.color;
		GUI.color = color;

		// Calculate the angle of the line.
		float angle = Vector3.Angle(pointB-pointA, Vector2.right);
		// Vector3.Angle always returns a positive number.
		// If pointB is above pointA, then angle needs to be negative.
		if (pointA.y > pointB.y) { angle = -angle; }
		
		// Use ScaleAroundPivot to adjust the size of the line.
		// We could do this when we draw the texture, but by scaling it here we can use
		//  non-integer values for the width and length (such as sub 1 pixel widths).
		// Note that the pivot point is at +.5 from pointA.y, this is so that the width of the line
		//  is centered on the origin at pointA.
		GUIUtility.ScaleAroundPivot(new Vector2((pointB-pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
		// Rotate around pointA
		GUIUtility.RotateAroundPivot(angle, pointA);
		// Draw the texture.
		// Note that any texture would work here, since the texture will effectively be streched to the same size
		// as the texture we're scaling it up.
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
		
		// Reset the GUI.matrix to it's previous value so any subsequent GUI calls are unaffected.
		GUI.matrix = Orimatrix;
		// Both the matrix and the color are put back, so a line draw never changes the state seen
		// by later GUI calls.
		GUI.color = origin;
	}
}
