using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// The other half of PokopangJsonWrapper: turns a result that Json.NET left as a JObject or JArray
/// into the asked type.
/// </summary>
public partial class PokopangJsonWrapper {
	static void ConvertJObject( ref object jo, Type T ) {
		if( jo is JObject ) {
			jo = ((JObject)jo).ToObject( T );
		}
		else if( jo is JArray ) {
			jo = ((JArray)jo).ToObject( T );
		}
	}
}
