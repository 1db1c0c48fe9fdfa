/*
 * Holds one named display option, which can carry a screen rectangle, a cached flag and a quality
 * level, each filled in by whichever constructor fits the caller's data. Fields that a constructor
 * does not set keep their defaults: Quality stays unknown, the first enum member, ScreenRect stays
 * a zero rectangle, IsCached stays false and Name stays null.
 */
using UnityEngine;
using System;

public class GraphicsOption
{
	/// <summary>
	/// unknown is the default value, so every constructor that does not assign Quality leaves it
	/// unknown.
	/// </summary>
	public enum QualityLevel {
		unknown,
		Low,
		medium,
		high
	}
		
	public String Name;
	public Rect ScreenRect;
	public bool IsCached;
	public QualityLevel Quality;
	
	
	public GraphicsOption (string name, float x, float y, float width, float height, bool isCached = false) {
		this.Name = name;
		this.ScreenRect = new Rect(x, y, width, height);
		this.IsCached = isCached;
	}	
	
	public GraphicsOption(string name, QualityLevel quality) {
		this.Name = name;
		this.Quality = quality;
	}
	
	public GraphicsOption(string name, Rect rect, bool isCached = false) {
		this.Name = name;
		this.ScreenRect = rect;
		this.IsCached = isCached;
	}
	
	public GraphicsOption(string name, bool isCached = false) {
		this.Name = name;
		this.IsCached = isCached;
	}
	
	public GraphicsOption(Rect rect, bool isCached = false) {
		this.ScreenRect = rect;
		this.Name = "";
		this.IsCached = isCached;
	}
	
	/// <summary>
	/// Matches the quality text ignoring case, so "HIGH" or "High" gives high, and any other text
	/// gives unknown; a null quality throws, because Equals is called on it.
	/// </summary>
	public GraphicsOption(string name, string quality) {
		this.Name = name;
		
		if (quality.Equals("low", StringComparison.OrdinalIgnoreCase)) {
			this.Quality = QualityLevel.Low;
		}
		else if (quality.Equals("medium", StringComparison.OrdinalIgnoreCase)) {
			this.Quality = QualityLevel.medium;
		}
		else if (quality.Equals("high", StringComparison.OrdinalIgnoreCase)) {
			this.Quality = QualityLevel.high;
		}
		else {
			this.Quality = QualityLevel.unknown;
		}
	}
	

}
