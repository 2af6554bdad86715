// Stand-in for the MegaFiers spline kit's path follower; not the real thing.
// Walks the first spline of Targets[0].shape; its users call DoUpdate.
using System.Collections.Generic;
using UnityEngine;

public class MegaShapeTarget
{
	public MegaShape shape;
}

public class MegaShapeFollow : MonoBehaviour
{
	public List<MegaShapeTarget> Targets = new List<MegaShapeTarget> { new MegaShapeTarget() };
	public float distance;
	// x: to the right of the path, y: up, z: along it.
	public Vector3 localOffset;
	// Kept as set; the position always comes from distance (the game uses Distance only).
	public MegaFollowMode mode = MegaFollowMode.Distance;

	// Not clamped: past the end of the spline it goes above 1.
	public float Alpha
	{
		get
		{
			MegaSpline spline = TargetSpline();
			float len = spline != null ? spline.length : 0.0f;
			return len > 0.0f ? distance / len : 0.0f;
		}
	}

	public void DoUpdate()
	{
		MegaSpline spline = TargetSpline();
		if (spline == null)
			return;
		Vector3 dir;
		Vector3 p = spline.PointAt(distance, out dir);
		Transform st = Targets[0].shape.transform;
		Quaternion rot = Quaternion.LookRotation(st.TransformDirection(dir), Vector3.up);
		transform.rotation = rot;
		transform.position = st.TransformPoint(p) + rot * localOffset;
	}

	public Vector3 GetPosDist(float dist)
	{
		MegaSpline spline = TargetSpline();
		if (spline == null)
			return transform.position;
		Vector3 dir;
		return Targets[0].shape.transform.TransformPoint(spline.PointAt(dist, out dir));
	}

	MegaSpline TargetSpline()
	{
		if (Targets.Count == 0 || Targets[0].shape == null || Targets[0].shape.splines.Count == 0)
			return null;
		return Targets[0].shape.splines[0];
	}
}
