/*
 * Enums for iOS native features: date picker modes, GameKit matches and leaderboards, plist value
 * types, store transactions, dialogs, gallery images, music player state, ad placement and social
 * providers.
 */
using UnityEngine;


/// <summary>
/// Values start at 1, so casting 0 to this enum matches no named mode.
/// </summary>
public enum IOSDateTimePickerMode {Time = 1, Date = 2, DateAndTime = 3,  CountdownTimer = 4 }

public enum GK_MatchType {TurnBased, RealTime}

public enum GK_MatchSendDataMode {RELIABLE, UNRELIABLE}

public enum GK_InviteRecipientResponse {Accepted, Declined, Failed, Incompatible, UnableToConnect, NoAnswer}

public enum GK_TurnBasedMatchStatus {Unknown, Open, Ended, Matching}

public enum GK_TurnBasedParticipantStatus {Unknown, Invited, Declined, Matching, Active, Done}

public enum ISD_PlistValueTypes {String, Integer, Float, Boolean, Array, Dictionary}

public enum GK_TurnBasedMatchOutcome {None, Quit, Won, Lost, Tied, TimeExpired, First, Second, Third, Fourth}



/// <summary>
/// SKErrorNone is declared last, so it has the value 8, not 0; the default value of this enum is
/// SKErrorUnknown.
/// </summary>
public enum IOSTransactionErrorCode {SKErrorUnknown, SKErrorClientInvalid, SKErrorPaymentCancelled, SKErrorPaymentInvalid, SKErrorPaymentNotAllowed, SKErrorStoreProductNotAvailable, SKErrorPaymentNoPurchasesToRestore, SKErrorPaymentServiceNotInitialized,  SKErrorNone}

/// <summary>
/// Yes is 0 and No is 1, the reverse of converting a bool to 0 or 1.
/// </summary>
public enum ISN_Bool {Yes, No}

public enum ISN_InAppType {Consumable, NonConsumable}

public enum InAppPurchaseState {Purchased, Failed, Deferred, Restored}


public enum IOSDialogResult {YES, NO, RATED, REMIND, DECLINED}

public enum IOSGalleryLoadImageFormat {PNG, JPEG}

public enum MP_MusicRepeatMode {Default, None, One, All}

public enum MP_MusicShuffleMode {Default, Off, Songs, Albums}

public enum MP_MusicPlaybackState {Stopped, Playing, Paused, MPMInterrupted, SeekingForward, SeekingBackward}


public enum iAdGravity {TOP, BOTTOM}


public enum GK_PlayerConnectionState {Unknown, Connected, Disconnected}

public enum GK_CollectionType {FRIENDS, GLOBAL}

public enum GK_TimeSpan {TODAY, WEEK, ALL_TIME}

public enum GK_PhotoSize {GKPhotoSizeSmall, GKPhotoSizeNormal}


public enum ISN_ImageSource {Library, Album, Camera}


public enum ISN_SoomlaProvider {
    FACEBOOK, FOURSQUARE, GOOGLE, LINKEDIN, MYSPACE, TWITTER, YAHOO, SALESFORCE, YAMMER, RUNKEEPER, INSTAGRAM, FLICKR
}
public enum ISN_SoomlaAction {
    UPDATE_STATUS, UPDATE_STORY, UPLOAD_IMAGE, GET_CONTACTS, GET_FEED
}

public enum ISN_SoomlaEvent {
    /// <summary>
    /// Values start at 1, so the default value 0 names no event.
    /// </summary>
    STARTED = 1, FINISHED = 2, CANCELLED = 3, FAILED = 4
}
