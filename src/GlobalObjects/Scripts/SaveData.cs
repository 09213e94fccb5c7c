/*
 * Holds saved values as objects, keyed by string.
 */
using System.Collections.Generic;

public class SaveData {

	public Dictionary<string, object> data = new Dictionary<string, object>();
}
