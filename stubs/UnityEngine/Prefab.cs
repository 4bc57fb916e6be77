// Part of the engine stand-in: reads a prefab file of src/Resources (JSON: name, active,
// position, components by class name with their field values, children; a GameObject field names
// an object of the prefab) into a template that Instantiate copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	static class Prefab {
		internal static GameObject Read (string json) {
			JsonElement root = JsonDocument.Parse(json).RootElement;
			List<(Component, JsonElement)> pending = new List<(Component, JsonElement)>();
			GameObject template = Build(root, null, pending);
			foreach ((Component component, JsonElement fields) in pending) {
				foreach (JsonProperty property in fields.EnumerateObject()) {
					FieldInfo field = component.GetType().GetField(property.Name);
					field.SetValue(component, Value(property.Value, field.FieldType, template));
				}
			}
			return template;
		}

		static GameObject Build (JsonElement data, Transform parent, List<(Component, JsonElement)> pending) {
			GameObject go = new GameObject(data.GetProperty("name").GetString(), true);
			if (data.TryGetProperty("active", out JsonElement active)) go.activeSelf = active.GetBoolean();
			go.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(go.transform);
			if (data.TryGetProperty("position", out JsonElement position)) go.transform.localPosition = (Vector3) Value(position, typeof(Vector3), null);
			if (data.TryGetProperty("components", out JsonElement components)) {
				foreach (JsonProperty component in components.EnumerateObject()) {
					Type type = typeof(Prefab).Assembly.GetType(component.Name) ?? typeof(Prefab).Assembly.GetType("UnityEngine." + component.Name);
					pending.Add((go.Attach((Component) Activator.CreateInstance(type)), component.Value));
				}
			}
			if (data.TryGetProperty("children", out JsonElement children)) {
				foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform, pending);
			}
			return go;
		}

		static object Value (JsonElement value, Type type, GameObject template) {
			if (type == typeof(GameObject)) return template.Tree().Find(go => go.name == value.GetString());
			if (type == typeof(Vector3)) return new Vector3(value[0].GetSingle(), value[1].GetSingle(), value[2].GetSingle());
			if (type.IsArray) {
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				for (int i = 0; i < array.Length; i++) array.SetValue(Value(value[i], type.GetElementType(), template), i);
				return array;
			}
			return value.Deserialize(type);
		}
	}
}
