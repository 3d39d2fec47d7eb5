/// <summary>
/// What happens when the player picks a friend's box in the friends panel (send a bouquet, open the
/// gift box for the friend, ...).
/// </summary>
public delegate void LaunchFriendBoxAction(BraveBexFacebookUser friend);
