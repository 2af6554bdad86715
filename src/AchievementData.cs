/*
 * Holds achievement progress counters (overall totals, per-run distance and time, and a login
 * streak starting from today) and takes the SocialManager singleton when GameData's Start
 * constructs it.
 */
using UnityEngine;
using System;

public class AchievementData {
	private float _timer;
	
	private SocialManager _socialManager;
	
	private int _fruitsCollected;
	private float _distanceTraveled;
	private int _pointsCollected;
	private float _runTime;
	private int _loseCount;
	private int _resurrections;
	private int _sprints;
	
	private int _consecutiveDays;
	private DateTime _lastLoginDate = DateTime.Today;
	
	private float _distanceInThisRun;
	private float _timeInThisRun;
	
	public AchievementData()
	{
		_socialManager = SocialManager.instance;
	}
	
	public void Save()
	{
		
	}
	
	public void Load()
	{	
	}
}
