// this file contains listings of enums that is shared between
// android and ios. This is to just help with consistent values

public enum GPGLeaderboardTimeScope
{
    /// <summary>
    /// Unknown is -1 so it stays outside the valid scopes, which start at 1.
    /// </summary>
    Unknown = -1,
    Today = 1,
    ThisWeek = 2,
    AllTime = 3
};

/// <summary>
/// Values are fixed explicitly so the same number means the same state on Android and iOS;
/// renumbering breaks that match.
/// </summary>
public enum GPGTurnBasedMatchStatus
{
    AutoMatching = 0,  /// <summary>Pre-emptive creation of a match in cases where a shower requests automatching at the same time as a quick match. </summary>
    Active = 1,   /// <summary>Match is currently active</summary>
    Complete = 2,    /// <summary>Match has been completed</summary>
    Canceled = 3,   /// <summary>Match was canceled</summary>
    Expired = 4,    /// <summary>Match expired</summary>
    Deleted = 5     /// <summary>has this match been deleted</summary>
};

/// <summary>
/// Order is not a ranking: Win is 0, so a zero value means a win, not an unset result.
/// </summary>
public enum GPGTurnBasedParticipantResultStatus
{
    Win = 0,
    Loss = 1,
    Tie = 2,
    None = 3,
    Disconnect = 4,
    Disagreed = 5,
};

/// <summary>
/// Unknown is -1 so that 0 stays free for NotInvited.
/// </summary>
public enum GPGTurnBasedParticipantStatus
{
    Unknown = -1,
    NotInvited = 0,    /// <summary>Not currently invited to the match.</summary>
    Invited = 1, /// <summary>Currently invited to the match.</summary>
    Joined = 2, /// <summary>Actively in the match.</summary>
    Declined = 3, /// <summary>Has chosen to decline the request to play</summary>
    Left = 4, /// <summary>Has left the match.</summary>
    Finished = 5, /// <summary>Has finished matching.</summary>
    Unresponsive = 6  /// <summary>Has abandoned the match because of network issues, etc. </summary>
};

public enum GPGTurnBasedUserMatchStatus
{
    Invited = 0,           /// <summary>Invited to a match.</summary>
    AwaitingTurn = 1,      /// <summary>In a match, but waiting for other players to take their turns.</summary>
    YourTurn = 2,          /// <summary>In a match, and it's the local user's turn.</summary>
    MatchCompleted = 3     /// <summary>The match is completed.</summary>
};

/// <summary>
/// Expired and Failed are separate values and need separate handling.
/// </summary>
public enum GPGQuestState
{
    Upcoming = 0,     // The quest is upcoming, but isn't accepted yet.
    Open = 1,         // The quest is open for the user to accept.
    Accepted = 2,     // The quest has been accepted by the user.
    Completed = 3,    // The quest has been completed by the user.
    Expired = 4,      // The quest has passed the ending timestamp.
    Failed = 5        // The user has not completed the quest in time (likely expired).
};

public enum GPGQuestMilestoneState
{
    NotCompleted = 0,         // The milestone is not completed.
    CompletedNotClaimed = 1,  // The milestone is completed, but has not been claimed by the user.
    Claimed = 2              // The milestone is completed and has been claimed by the user.
};

/// <summary>
/// Codes are not in numeric order; keep each number as given, since callers compare raw status
/// codes.
/// </summary>
public enum GPGRoomUpdateStatus : int
{
    STATUS_OK = 0,  // Success
    STATUS_CLIENT_RECONNECT_REQUIRED = 2, // Client needs to reconnect to service
    STATUS_REAL_TIME_CONNECTION_FAILED = 7000,
    STATUS_MULTIPLAYER_DISABLED = 6003,
    STATUS_INTERNAL_ERROR = 1,           // Internal error
    /// <summary>
    /// 666 belongs to this plugin alone, for actions iOS lacks, so it must not collide with any
    /// service status code.
    /// </summary>
    STATUS_IOS_DOESNT_HAVE_THIS = 666  // Special for this Unity Plugin, this value is used when an action is not implemented or not available on the iOS platform
};

/// <summary>
/// Define how to position the toast when showing
/// </summary>
public enum GPGToastPlacement
{
    /// <summary>
    /// With no explicit values, Top is 0; inserting a member shifts the later ones.
    /// </summary>
    Top,    
    Bottom,
    Center
}
