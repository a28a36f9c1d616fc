using System;

/// <summary>
/// An attribute whose constructor takes a Type and stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute( Type type ) {
	}
}
