/* DOCUMENTATION
 * This class listens for invocations of multiplayer events.
 */
using UnityEngine;

/// <summary>
/// Keeps a single listener alive across scene loads and subscribes it to every static multiplayer
/// event on GPGMultiplayerManager. Awake picks the surviving object. OnEnable and OnDisable add and
/// remove the same set of handlers. Most handlers are empty, and the rest forward the event to
/// MultiController or GPGMultiplayer.
/// </summary>
public class GPGSMultiEventListener : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Holds the first listener whose Awake ran. Later copies destroy themselves, so this keeps
    /// pointing at the one surviving object until the app ends.
    /// </summary>
    [System.NonSerialized]
    public static GPGSMultiEventListener instance = null;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// We raise a singleton on Awake
    /// </summary>
    public void Awake()
    {      
        // A second listener, for example from reloading a scene that contains the prefab, destroys
        // its own GameObject. Without this check each copy would subscribe, and every event would
        // be handled twice.
        if(instance != null)
            Object.Destroy(gameObject);
        else
        {
            instance = this;
            // DontDestroyOnLoad keeps the listener and its subscriptions alive when scenes change,
            // so invitations and messages are still received mid-game.
            Object.DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Register event listeners on OnEnable.
    /// This is apparently better for prefabs and singletons because their state is persistent.
    /// </summary>
    public void OnEnable()
    {
        // The events are static, so each += stores a delegate to this instance on the manager's
        // shared event. Every line here needs a matching -= in OnDisable.
        GPGMultiplayerManager.onInvitationReceivedEvent += this.onInvitationReceivedEvent;
        GPGMultiplayerManager.onInvitationRemovedEvent += this.onInvitationRemovedEvent;
        GPGMultiplayerManager.onWaitingRoomCompletedEvent += this.onWaitingRoomCompletedEvent;
        GPGMultiplayerManager.onInvitationInboxCompletedEvent += this.onInvitationInboxCompletedEvent;
        GPGMultiplayerManager.onInvitePlayersCompletedEvent += this.onInvitePlayersCompletedEvent;
        GPGMultiplayerManager.onJoinedRoomEvent += this.onJoinedRoomEvent;
        GPGMultiplayerManager.onLeftRoomEvent += this.onLeftRoomEvent;
        GPGMultiplayerManager.onRoomConnectedEvent += this.onRoomConnectedEvent;
        GPGMultiplayerManager.onRoomCreatedEvent += this.onRoomCreatedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent += this.onRealTimeMessageReceivedEvent;
        GPGMultiplayerManager.onConnectedToRoomEvent += this.onConnectedToRoomEvent;
        GPGMultiplayerManager.onDisconnectedFromRoomEvent += this.onDisconnectedFromRoomEvent;
        GPGMultiplayerManager.onP2PConnectedEvent += this.onP2PConnectedEvent;
        GPGMultiplayerManager.onP2PDisconnectedEvent += this.onP2PDisconnectedEvent;
        GPGMultiplayerManager.onPeerDeclinedEvent += this.onPeerDeclinedEvent;
        GPGMultiplayerManager.onPeerInvitedToRoomEvent += this.onPeerInvitedToRoomEvent;
        GPGMultiplayerManager.onPeerJoinedEvent += this.onPeerJoinedEvent;
        GPGMultiplayerManager.onPeerLeftEvent += this.onPeerLeftEvent;
        GPGMultiplayerManager.onPeerConnectedEvent += this.onPeerConnectedEvent;
        GPGMultiplayerManager.onPeerDisconnectedEvent += this.onPeerDisconnectedEvent;
        GPGMultiplayerManager.onRoomAutoMatchingEvent += this.onRoomAutoMatchingEvent;
        GPGMultiplayerManager.onRoomConnectingEvent += this.onRoomConnectingEvent;
    }
    
    /// <summary>
    /// We unregister all listeners once we're done. (This should really never happen for a singleton)
    /// </summary>
    public void OnDisable()
    {
        // Destroy is deferred to the end of the frame, so even a duplicate removed in Awake runs
        // OnEnable and subscribes. Its OnDisable during destruction removes those delegates again.
        // If the two lists drift apart, a destroyed listener stays attached to a static event.
        GPGMultiplayerManager.onInvitationReceivedEvent -= this.onInvitationReceivedEvent;
        GPGMultiplayerManager.onInvitationRemovedEvent -= this.onInvitationRemovedEvent;
        GPGMultiplayerManager.onWaitingRoomCompletedEvent -= this.onWaitingRoomCompletedEvent;
        GPGMultiplayerManager.onInvitationInboxCompletedEvent -= this.onInvitationInboxCompletedEvent;
        GPGMultiplayerManager.onInvitePlayersCompletedEvent -= this.onInvitePlayersCompletedEvent;
        GPGMultiplayerManager.onJoinedRoomEvent -= this.onJoinedRoomEvent;
        GPGMultiplayerManager.onLeftRoomEvent -= this.onLeftRoomEvent;
        GPGMultiplayerManager.onRoomConnectedEvent -= this.onRoomConnectedEvent;
        GPGMultiplayerManager.onRoomCreatedEvent -= this.onRoomCreatedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= this.onRealTimeMessageReceivedEvent;
        GPGMultiplayerManager.onConnectedToRoomEvent -= this.onConnectedToRoomEvent;
        GPGMultiplayerManager.onDisconnectedFromRoomEvent -= this.onDisconnectedFromRoomEvent;
        GPGMultiplayerManager.onP2PConnectedEvent -= this.onP2PConnectedEvent;
        GPGMultiplayerManager.onP2PDisconnectedEvent -= this.onP2PDisconnectedEvent;
        GPGMultiplayerManager.onPeerDeclinedEvent -= this.onPeerDeclinedEvent;
        GPGMultiplayerManager.onPeerInvitedToRoomEvent -= this.onPeerInvitedToRoomEvent;
        GPGMultiplayerManager.onPeerJoinedEvent -= this.onPeerJoinedEvent;
        GPGMultiplayerManager.onPeerLeftEvent -= this.onPeerLeftEvent;
        GPGMultiplayerManager.onPeerConnectedEvent -= this.onPeerConnectedEvent;
        GPGMultiplayerManager.onPeerDisconnectedEvent -= this.onPeerDisconnectedEvent;
        GPGMultiplayerManager.onRoomAutoMatchingEvent -= this.onRoomAutoMatchingEvent;
        GPGMultiplayerManager.onRoomConnectingEvent -= this.onRoomConnectingEvent;
    }
    #endregion

    #region Event Listeners
    /// <summary>
    /// An invitation is accepted automatically only while the "main_menu" scene is loaded. In any
    /// other scene it is ignored and nothing is queued for later.
    /// </summary>
    public void onInvitationReceivedEvent(string invitationId) {
        if(Application.loadedLevelName == "main_menu")
            GPGMultiplayer.joinRoomWithInvitation(invitationId);
    }

    /// <summary>
    /// The handlers with empty bodies are still subscribed in OnEnable. Code added to any of them
    /// runs as soon as its event fires, with no other wiring needed.
    /// </summary>
    public void onInvitationRemovedEvent(string invitationId) {
    }

    public void onWaitingRoomCompletedEvent(bool didSucceed) {
    }
    
    public void onInvitationInboxCompletedEvent(bool didSucceed) {
    }

    public void onInvitePlayersCompletedEvent(bool didSucceed) {
    }

    public void onJoinedRoomEvent(GPGRoom room, GPGRoomUpdateStatus statusCode) {
    }

    public void onLeftRoomEvent() {
    }

    public void onRoomConnectedEvent(GPGRoom room, GPGRoomUpdateStatus statusCode) {
    }
    
    public void onRoomCreatedEvent(GPGRoom room, GPGRoomUpdateStatus statusCode) {
    }

    /// <summary>
    /// The payload is decoded as UTF-8 text and passed on whole to MultiController. The sender's
    /// participant id is dropped.
    /// </summary>
    public void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] bytes) {
        MultiController.instance.MessageFromGPGS(System.Text.Encoding.UTF8.GetString(bytes));   
    }

    public void onConnectedToRoomEvent() {
    }

    public void onDisconnectedFromRoomEvent() {
    }
    
    public void onP2PConnectedEvent(string participantId) {
    }

    public void onP2PDisconnectedEvent(string participantId) {
    }

    public void onPeerDeclinedEvent(string participantId) {
        // The coroutine is started on this persistent listener rather than on MultiController, so
        // its lifetime follows this object.
        StartCoroutine(MultiController.instance.UnloadSearchingMenu());
    }

    public void onPeerInvitedToRoomEvent(string participantId) {
    }

    public void onPeerJoinedEvent(string participantId) {
    }

    public void onPeerLeftEvent(string participantId) {
    }
    
    /// <summary>
    /// The participant id is forwarded unchanged to MultiController for both connect and
    /// disconnect.
    /// </summary>
    public void onPeerConnectedEvent(string participantId) {
        MultiController.instance.playerConnectedFromGPGS(participantId);
    }

    public void onPeerDisconnectedEvent(string participantId) {  
        MultiController.instance.playerDisconnectedFromGPGS(participantId);
    }

    public void onRoomAutoMatchingEvent(GPGRoom room) {
    }
    
    public void onRoomConnectingEvent(GPGRoom room) {
    }
    #endregion

}
