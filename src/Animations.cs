/*
 * Holds the character's animation clips as one serializable group, so Unity can save and edit them
 * as a single field inside a component.
 */
using UnityEngine;

[System.Serializable]
public class Animations
{
	public AnimationClip idleMenu;
	public AnimationClip startRun;
	public AnimationClip run;
	public AnimationClip[] jump;
	public AnimationClip[] jumpLand;
	public AnimationClip crouch;
	public AnimationClip liana;
	public AnimationClip death;
	public AnimationClip deathStumble;
	public AnimationClip deathFall;
	
	public AnimationClip selectionIn;
	public AnimationClip selectionOut;
}
