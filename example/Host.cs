// The host's part: what the Unity editor and player would do for these scripts. It resets the engine, the
// SmartFox stand-in and the scripts' static state, registers the scenes and prefabs (as the inspector set them)
// and gives small helpers to build objects. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>A fresh process state: engine, server stand-in, scripts' statics, then the scenes registered.</summary>
	public static void Reset()
	{
		Engine.Reset();
		Sfs2X.SfsServer.Reset();
		ResetStatics(typeof(SFS_Login).Assembly);
		ResetStatics(typeof(SimpleFileBrowser.FileBrowser).Assembly);
		Application.productName = "Program";
		RegisterScenes();
	}

	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null) RunTypeInitializer(type);
		}
	}

	// runs a type's static initializer again (reflection's Invoke does not), so statics get their first values
	static void RunTypeInitializer(Type type)
	{
		var dm = new System.Reflection.Emit.DynamicMethod("cctor_" + type.Name, null, Type.EmptyTypes, type.Module, true);
		var il = dm.GetILGenerator();
		il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
		il.Emit(System.Reflection.Emit.OpCodes.Ret);
		((Action)dm.CreateDelegate(typeof(Action)))();
	}

	/// <summary>Registers every scene builder of the host.</summary>
	public static void RegisterScenes()
	{
		Engine.RegisterScene("Login", BuildLoginScene);
		RegisterWorldScenes();
	}

	// ---- small builders ----
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}
	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}
	public static InputField Field(string name, Transform parent)
	{
		InputField f = Add<InputField>(name, parent);
		f.textComponent = Label("Text", f.transform);
		return f;
	}
	public static Button Button(string name, Transform parent, Action onClick, string label = null)
	{
		Button b = Add<Button>(name, parent);
		Label("Text", b.transform, label ?? name);
		if (onClick != null) b.onClick.AddListener(() => onClick());
		return b;
	}
	public static Toggle Toggle(string name, Transform parent, bool isOn, ToggleGroup group = null)
	{
		Toggle t = Add<Toggle>(name, parent);
		Label("Label", t.transform, name);
		t.group = group;
		t.SetIsOnWithoutNotify(isOn);
		return t;
	}
	public static Sprite Sprite(string name)
	{
		var tex = new Texture2D(4, 4) { name = name };
		return UnityEngine.Sprite.Create(tex, new Rect(0, 0, 4, 4), Vector2.zero);
	}

	/// <summary>Clicks a button as the player does (its onClick handlers run).</summary>
	public static void Click(Button b) { b.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null)); }
	public static void Click(string path) { Click(GameObject.Find(path).GetComponent<Button>()); }
}
