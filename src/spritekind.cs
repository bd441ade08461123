/// <summary>
/// Four values, numbered from zero in declaration order.
/// </summary>
public enum spritekind { Toto, Foo, Bar, Blah }
