// Small working replacement for iTween, the tweening library: ScaleTo and ScaleFrom tween an
// object's scale over frames, with the given time and ease (easeInCubic, else linear).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private float _elapsed;
	private bool _easeInCubic;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		Launch(target, scale, Read(args, scale), args);
	}

	/// <summary>
	/// Jumps to the given scale, then tweens back to the scale the object had.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		Vector3 from = Read(args, scale);
		target.transform.localScale = from;
		Launch(target, from, scale, args);
	}

	public void Update()
	{
		_elapsed += Time.deltaTime;
		float amount = Mathf.Clamp(_elapsed / _time, 0f, 1f);
		if (_easeInCubic)
		{
			amount = amount * amount * amount;
		}
		transform.localScale = Vector3.Lerp(_from, _to, amount);
		if (_elapsed >= _time)
		{
			Destroy(this);
		}
	}

	private static Vector3 Read(Hashtable args, Vector3 current)
	{
		return new Vector3(Read(args, "x", current.x), Read(args, "y", current.y), Read(args, "z", current.z));
	}

	private static float Read(Hashtable args, string key, float current)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
	}

	/// <summary>
	/// A new tween on the object replaces the one running.
	/// </summary>
	private static void Launch(GameObject target, Vector3 from, Vector3 to, Hashtable args)
	{
		Destroy(target.GetComponent<iTween>());
		iTween tween = target.AddComponent<iTween>();
		tween._from = from;
		tween._to = to;
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._easeInCubic = "easeInCubic".Equals(args["easetype"]);
	}
}
