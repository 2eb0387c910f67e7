// Stand-in for the Play Game Services plug-in: only the members that src/, the example and the
// tests call. There is no server: signing in always succeeds, the room is only remembered, and each
// message sent is kept in GPGMultiplayer.sent for the host, which answers as the other device by
// raising GPGMultiplayerManager's events as the plug-in would.
using System;
using System.Collections.Generic;

public static class PlayGameServices
{
	public static bool signedIn;

	public static void enableDebugLog(bool shouldEnable) { }
	public static bool isSignedIn() { return signedIn; }
	public static void authenticate() { signedIn = true; }
}

public static class GPGMultiplayer
{
	public static string room;
	public static List<(string to, bool reliable, byte[] bytes)> sent = new List<(string, bool, byte[])>();

	public static void joinRoomWithInvitation(string invitationId) { room = invitationId; }
	public static void leaveRoom() { room = null; }
	public static string getCurrentPlayerParticipantId() { return "p_1"; }
	public static void sendReliableRealtimeMessage(string participantId, byte[] message) { sent.Add((participantId, true, message)); }
	public static void sendUnreliableRealtimeMessage(string participantId, byte[] message) { sent.Add((participantId, false, message)); }
}

public class GPGRoom { }

public enum GPGRoomUpdateStatus { }

public static class GPGMultiplayerManager
{
	public static Action<string> onInvitationReceivedEvent, onInvitationRemovedEvent, onP2PConnectedEvent, onP2PDisconnectedEvent,
		onPeerDeclinedEvent, onPeerInvitedToRoomEvent, onPeerJoinedEvent, onPeerLeftEvent, onPeerConnectedEvent, onPeerDisconnectedEvent;
	public static Action<bool> onWaitingRoomCompletedEvent, onInvitationInboxCompletedEvent, onInvitePlayersCompletedEvent;
	public static Action<GPGRoom, GPGRoomUpdateStatus> onJoinedRoomEvent, onRoomConnectedEvent, onRoomCreatedEvent;
	public static Action onLeftRoomEvent, onConnectedToRoomEvent, onDisconnectedFromRoomEvent;
	public static Action<string, byte[]> onRealTimeMessageReceivedEvent;
	public static Action<GPGRoom> onRoomAutoMatchingEvent, onRoomConnectingEvent;
}
