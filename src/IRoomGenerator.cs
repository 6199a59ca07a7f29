/*
 * Contract with two calls that each return a RoomDescription: getRoom and getFuturRoom.
 */
using UnityEngine;

public interface IRoomGenerator 
{
	RoomDescription getRoom();
	RoomDescription getFuturRoom();
}
