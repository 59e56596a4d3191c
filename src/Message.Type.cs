using System;

using libx;


public partial class Message
{
	protected MessageType _type;			// The type of the protocol message

	public Message()
	{
		// A base message reports unknown until a subclass sets _type.
		_type = MessageType.unknown;
	}

	public MessageType Type
	{
		get{ return this._type; }
	}

}
