using System;
using System.Runtime.Serialization;

/// <summary>
/// Lets a save file name only the types that its own data class writes, so a replaced or edited
/// file cannot make the formatter build any other type.
/// </summary>
public class SaveDataBinder : SerializationBinder
{
	readonly Type[] _types;

	public SaveDataBinder(params Type[] types)
	{
		_types = types;
	}

	public override Type BindToType(string assemblyName, string typeName)
	{
		foreach (Type type in _types)
		{
			if (type.FullName == typeName)
				return type;
		}
		throw new SerializationException(typeName + " is not saved data");
	}
}
