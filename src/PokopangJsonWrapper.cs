/*
 * Deserializes JSON into the requested type with Json.NET, then passes the object by reference to
 * ConvertJObject before returning it.
 */
using System;

public partial class PokopangJsonWrapper {
	public static T Deserialize<T>( string value ) {
		return (T)DeserializeWithType( value, typeof(T) );
	}

	static object DeserializeWithType( string value, Type T) {
		var jo = Newtonsoft.Json.JsonConvert.DeserializeObject(value,T);
		ConvertJObject( ref jo, T );
		return jo;
	}
}
