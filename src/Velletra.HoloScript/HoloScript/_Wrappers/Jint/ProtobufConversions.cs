/*
 * Converts protobuf messages to Jint JavaScript values and back using protobuf reflection, with
 * each field's JsonName as the property key in both directions. ToJs walks the fields in
 * declaration order and hands each value to MessageFieldToJs, which recurses into nested messages
 * and lists. FromJs creates a fresh message and passes it to MessageFromJs. That method copies
 * matching own properties through JsToSetMessageField, and JsToMessageType converts each value by
 * the field's declared type.
 */
using Google.Protobuf;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal static class ProtobufConversions
{
	internal static JsValue ToJs(this IMessage msg, Engine e)
	{
		if (msg == null)
			return JsValue.Undefined;

		ObjectInstance o = new JsObject(e);
		// Grouping by ContainingOneof puts all plain fields under a null key, and each real oneof
		// becomes its own group, so only that oneof's active case is emitted.
		var oneofs = msg.Descriptor.Fields.InDeclarationOrder().GroupBy((fd) => fd.ContainingOneof).ToList();

		foreach (var oneof in oneofs)
		{
			if (oneof.Key != null)
			{
				// Null when no case of this oneof is set, so the whole group is skipped.
				var field = oneof.Key.Accessor.GetCaseFieldDescriptor(msg);
				if (field == null)
					continue;

				var value = field.Accessor.GetValue(msg);

				var jsValue = MessageFieldToJs(msg, e, field, value);
				// Undefined results come from null values or types not handled below, such as maps
				// or byte strings; these are left out instead of being written as properties.
				if (jsValue != JsValue.Undefined)
					o.Set(field.JsonName, jsValue);
			}
			else
			{
				foreach (var field in oneof)
				{
					var value = field.Accessor.GetValue(msg);

					var jsValue = MessageFieldToJs(msg, e, field, value);
					if (jsValue != JsValue.Undefined)
						o.Set(field.JsonName, jsValue);
				}
			}
		}

		return o;
	}

	private static JsValue MessageFieldToJs(IMessage root, Engine e, Google.Protobuf.Reflection.FieldDescriptor fd, object v)
	{
		if (v == null)
			return JsValue.Undefined;

		if (v is string)
			return new JsString((string)v);

		if (v is int)
			return new JsNumber((int)v);

		if (v is uint)
			return new JsNumber((uint)v);

		if (v is long)
			return new JsNumber((long)v);

		if (v is ulong)
			return new JsNumber((ulong)v);

		if (v is float)
			return new JsNumber((float)v);

		if (v is double)
			return new JsNumber((double)v);

		if (v is bool)
			return (bool)v ? JsBoolean.True : JsBoolean.False;

		// Enum values become their lowercased C# member name, so a member named Active becomes
		// "active".
		if (v.GetType().IsEnum)
			return new JsString(v.ToString().ToLower());

		if (v is IMessage)
			return ToJs((IMessage)v, e);

		// Repeated fields arrive as IList, and each element is converted with the same descriptor,
		// so an empty list yields an empty array.
		if (v is IList)
		{
			IList l = (IList)v;
			if (l.Count == 0)
				return new JsArray(e, 0, 0);

			JsValue[] elements = new JsValue[l.Count];
			for (int i = 0; i < elements.Length; i++)
			{
				elements[i] = MessageFieldToJs(root, e, fd, l[i]);
			}

			return new JsArray(e, elements);
		}

		return JsValue.Undefined;
	}

	internal static T FromJs<T>(JsValue v) where T : IMessage, new()
	{
		// Returns default(T), which is null for message classes, when the input is undefined.
		if (v.IsUndefined())
			return default(T);

		T t = new T();
		MessageFromJs(t, v);
		return t;
	}

	private static void MessageFromJs(IMessage r, JsValue v)
	{
		if (r == null) return;
		if (v.IsUndefined()) return;
		// A non-object value leaves the message with its defaults.
		if (!v.IsObject()) return;

		ObjectInstance o = (ObjectInstance)v;
		foreach (var field in r.Descriptor.Fields.InDeclarationOrder())
		{
			// Only own properties named by a field's JsonName are read, and any other properties
			// are ignored.
			if (!o.HasOwnProperty(field.JsonName)) continue;
			JsToSetMessageField(r, o.Get(field.JsonName), field);
		}
	}

	private static void JsToSetMessageField(IMessage r, JsValue v, Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
	{
		if (fieldDescriptor.IsRepeated)
		{
			if (!v.IsArray()) return;

			JsArray arr = v.AsArray();
			// Elements are appended to the existing repeated field rather than replacing its
			// contents.
			IList l = fieldDescriptor.Accessor.GetValue(r) as IList;
			for (int i = 0; i < arr.Length; i++)
			{
				l.Add(JsToMessageType(arr[i], fieldDescriptor));
			}
		}
		else
		{
			var jsCvt = JsToMessageType(v, fieldDescriptor);
			// A null conversion, from undefined input or a field type not listed in
			// JsToMessageType, leaves the field unchanged.
			if (jsCvt == null) return;

			fieldDescriptor.Accessor.SetValue(r, jsCvt);
		}
	}

	private static object JsToMessageType(JsValue v, Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor)
	{
		if (v.IsUndefined())
			return null;

		switch (fieldDescriptor.FieldType)
		{
			case Google.Protobuf.Reflection.FieldType.Double:
				return v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.Enum:
				// Numbers must match a declared enum value, and names match case-insensitively;
				// anything else becomes 0, so 7 with no such value gives 0.
				if (v.IsNumber())
					return fieldDescriptor.EnumType.FindValueByNumber((int)v.AsNumber())?.Number ?? 0;
				else if (v.IsString())
					return fieldDescriptor.EnumType.Values.FirstOrDefault((ev) => string.Equals(ev.Name, v.AsString(), StringComparison.InvariantCultureIgnoreCase))?.Number ?? 0;
				return 0;

			case Google.Protobuf.Reflection.FieldType.Float:
				return (float)v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.Int32:
			case Google.Protobuf.Reflection.FieldType.SInt32:
			case Google.Protobuf.Reflection.FieldType.SFixed32:
				// The cast truncates toward zero, so 2.9 becomes 2.
				return (int)v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.Int64:
			case Google.Protobuf.Reflection.FieldType.SInt64:
			case Google.Protobuf.Reflection.FieldType.SFixed64:
				return (long)v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.UInt32:
			case Google.Protobuf.Reflection.FieldType.Fixed32:
				return (uint)v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.UInt64:
			case Google.Protobuf.Reflection.FieldType.Fixed64:
				return (ulong)v.AsNumber();

			case Google.Protobuf.Reflection.FieldType.Message:
				// Parsing "{}" builds an empty instance of the nested message type without knowing
				// its type at compile time, and MessageFromJs then fills it.
				IMessage m = fieldDescriptor.MessageType.Parser.ParseJson("{}");
				MessageFromJs(m, v);
				return m;

			case Google.Protobuf.Reflection.FieldType.String:
				return v.AsString();

			case Google.Protobuf.Reflection.FieldType.Bool:
				return v.AsBoolean();
		}
		return null;
	}
}
