using System;

// What the C++ runtime throws when the module fails to load.
internal class ModuleLoadException : Exception {
	public ModuleLoadException(string message, Exception inner)
		: base(message, inner) {
	}
}
