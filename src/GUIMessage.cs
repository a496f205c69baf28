/*
 * Pairs a message type with an integer attribute.
 */
using UnityEngine;

public class GUIMessage
{
	public MESSAGETYPE MessageId;
	public int AttributeId;
}
