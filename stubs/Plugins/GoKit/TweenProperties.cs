// Stand-in for GoKit's tween properties: transform vectors, rotations, float members by name, material colours.
using System;
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected readonly bool isRelative;
	protected AbstractTweenProperty(bool isRelative) { this.isRelative = isRelative; }
	internal AbstractTweenProperty copy() { return (AbstractTweenProperty)MemberwiseClone(); }
	/// <summary>Reads the start value from the target; false if the target has no such property.</summary>
	internal abstract bool prepare(object target);
	internal abstract void tick(object target, float t);
}

class VectorTweenProperty : AbstractTweenProperty
{
	readonly int kind; // 0 localPosition, 1 position, 2 localScale
	readonly Vector3 end;
	Vector3 from, to;

	public VectorTweenProperty(int kind, Vector3 end, bool isRelative) : base(isRelative) { this.kind = kind; this.end = end; }

	internal override bool prepare(object target)
	{
		var t = GoTween.transformOf(target);
		if (t == null) return false;
		from = kind == 0 ? t.localPosition : kind == 1 ? t.position : t.localScale;
		to = isRelative ? from + end : end;
		return true;
	}

	internal override void tick(object target, float e)
	{
		var t = GoTween.transformOf(target);
		var v = Vector3.LerpUnclamped(from, to, e);
		if (kind == 0) t.localPosition = v;
		else if (kind == 1) t.position = v;
		else t.localScale = v;
	}
}

class RotationTweenProperty : AbstractTweenProperty
{
	readonly bool local;
	readonly Vector3 endEuler;
	readonly Quaternion? endRotation;
	Vector3 fromEuler, toEuler;
	Quaternion from, to;

	public RotationTweenProperty(bool local, Vector3 endEuler, Quaternion? endRotation, bool isRelative) : base(isRelative)
	{
		this.local = local; this.endEuler = endEuler; this.endRotation = endRotation;
	}

	internal override bool prepare(object target)
	{
		var t = GoTween.transformOf(target);
		if (t == null) return false;
		from = local ? t.localRotation : t.rotation;
		fromEuler = from.eulerAngles;
		toEuler = isRelative ? fromEuler + endEuler : endEuler;
		if (endRotation.HasValue) to = isRelative ? from * endRotation.Value : endRotation.Value;
		return true;
	}

	internal override void tick(object target, float e)
	{
		var t = GoTween.transformOf(target);
		var q = endRotation.HasValue ? Quaternion.Slerp(from, to, e) : Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, toEuler, e));
		if (local) t.localRotation = q; else t.rotation = q;
	}
}

class FloatTweenProperty : AbstractTweenProperty
{
	readonly string name;
	readonly float end;
	float from, to;
	PropertyInfo property;
	FieldInfo field;

	public FloatTweenProperty(string name, float end, bool isRelative) : base(isRelative) { this.name = name; this.end = end; }

	internal override bool prepare(object target)
	{
		if (target == null) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
		property = target.GetType().GetProperty(name, flags);
		if (property != null && !(property.CanRead && property.CanWrite)) property = null;
		field = property == null ? target.GetType().GetField(name, flags) : null;
		if (property == null && field == null)
		{
			Debug.LogError("GoKit: " + target.GetType().Name + " has no property or field named " + name);
			return false;
		}
		from = Convert.ToSingle(property != null ? property.GetValue(target) : field.GetValue(target));
		to = isRelative ? from + end : end;
		return true;
	}

	internal override void tick(object target, float e)
	{
		float v = from + (to - from) * e;
		var type = property != null ? property.PropertyType : field.FieldType;
		object boxed = Convert.ChangeType(v, type);
		if (property != null) property.SetValue(target, boxed); else field.SetValue(target, boxed);
	}
}

class MaterialColorTweenProperty : AbstractTweenProperty
{
	readonly string colorName;
	readonly Color end;
	Color from, to;
	Material material;

	public MaterialColorTweenProperty(string colorName, Color end, bool isRelative) : base(isRelative) { this.colorName = colorName; this.end = end; }

	internal override bool prepare(object target)
	{
		material = target as Material;
		if (material == null)
		{
			var t = GoTween.transformOf(target);
			var renderer = t != null ? t.GetComponent<Renderer>() : null;
			material = renderer != null ? renderer.material : null;
		}
		if (material == null) return false;
		from = material.GetColor(colorName);
		to = isRelative ? new Color(from.r + end.r, from.g + end.g, from.b + end.b, from.a + end.a) : end;
		return true;
	}

	internal override void tick(object target, float e)
	{
		material.SetColor(colorName, new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e));
	}
}
