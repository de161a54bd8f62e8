using System;
using System.Collections.Generic;

using UnityEngine;

using LANTAVAN.Serializer;
using LANTAVAN.Server.Local;


namespace LANTAVAN.Server
{
	//! Will save and load data from a device, and depending upon the current state, save/load to the server as well.
	public class ServerAssistant
	{
		private const string _LOCAL_STATE_NAME		= "localUserData";
		private const string _SERVER_STATE_NAME		= "serverUserData";

		//! The current mechanism to save and load data from the server
		private static IServer _stateSaveInterface;


		public ServerAssistant() { }


		private static IServer Interface
		{
			// Created lazily on first use, so every static method here uses the same cloud save
			// instance.
			get { return _stateSaveInterface ?? ( _stateSaveInterface = new GooglePlaySaveWrapper() ); }
		}

		
		public static void Initialization( Action callback )
		{
			Interface.Init( callback );
		}
		

		//! If there is a connection to the server and the player is logged in to an appropriate account
		public static bool IsAuthenticated()
		{
			return Interface.Authenticated();
		}
		

		//! Load player from server
		public static void Login( Action callback )
		{
			Debug.Log( "ServerAssistant - Login()" );

			// The state is in the save file
			if ( FileIO.FileExists( _LOCAL_STATE_NAME, string.Empty ) == true )
			{
				Load( callback );
			}
			else
			{
				Create( callback );
			}
		}


		//! Create a new user
		private static void Create( Action callback = null )
		{
			Debug.Log( "ServerAssistant - CreateUser()" );

			// LocalUser must be set before Fetch, because a successful fetch merges into it.
			UserAssistant.LocalUser = new User()
			{
				highScore			= 0,
				currency			= Constants.INITIAL_CURRENCY,
				hammersOwned		= Constants.INITIAL_HAMMERS,
				showAds				= true,
				equippedHammer		= Constants.INITIAL_HAMMER,
				gamesPlayed			= 0,
				freeGiftIndex		= Constants.INITIAL_GIFT_TIER,
				questIndex			= Constants.INITIAL_QUEST_TIER,
				savedTimes			= new Dictionary< string, DateTime >(),
				questIndices		= new Dictionary< string, int >()
			};

			// See if there is a manual save on the server
			Fetch( () =>
			{
				Save( callback );
			});
		}


		public static void Save( Action callback = null )
		{
			Debug.Log( "ServerAssistant - Save()" );

			// Save to the disk
			if ( Interface.Authenticated() == true )
			{
				SaveToDisk();
				SaveToServer( callback );
			}
			else
			{
				SaveToDisk( callback );
			}		
		}


        private static void SaveToDisk( Action callback = null )
        {                      
            Debug.Log( "ServerAssistant - SaveToDisk()" );

            FileIO.WriteToDisk( FileIO.SerializeToBytes( UserAssistant.LocalUser, true ), _LOCAL_STATE_NAME );

            if ( callback != null )
            {
                callback();
            }
        }
        
        
        //! Save data to the server
        private static void SaveToServer( Action callback = null )
        {
			Debug.Log( "ServerAssistant - SaveToServer()" );

            // Checked again because SaveToServer can also be reached when authentication has
            // changed.
            if ( Interface.Authenticated() == true )
            {
                Interface.Save( _SERVER_STATE_NAME, FileIO.SerializeToBytes( UserAssistant.LocalUser, true ), ( ServerResult result ) =>
                {
                    if ( result.isSuccessful == false )
                    {
                        Debug.LogWarning( "ServerAssistant - SaveToServer: Failed to save to server with error: " + result.error );
                    }
                    else
                    {
                        Debug.Log( "Successfully saved to the server!!" );
                    }


					if ( callback != null )
					{
						callback();
					}

				});
            }          
            else if ( callback != null )
            {
                callback();
            }
        }
        
        
        //! Will check if there is a save
        public static void Restore( Action callback = null )
        {
			Debug.Log( "ServerAssistant - Restore()" );

			Fetch( callback );
        }


        //! Load the state
        private static void Load( Action callback = null )
        {
			Debug.Log( "ServerAssistant - Load()" );

			// Read with secure true to match SaveToDisk, which writes with secure true.
			UserAssistant.LocalUser = FileIO.Deserialize< User >( FileIO.ReadFromDisk< byte[] >( _LOCAL_STATE_NAME ), true );

			Fetch( () =>
			{
				Save( callback );
			});
        }


		//! Load save
		private static void Fetch( Action callback )
		{
			Debug.Log( "ServerAssistant - Fetch()" );

			// The callback runs on every path: success, empty payload, failure, and not signed in.
			// A chained Save therefore always happens.
			if ( Interface.Authenticated() == true )
			{
				Interface.Load( _SERVER_STATE_NAME, ( ServerResult< byte[] > result ) =>
				{
					if ( result.isSuccessful == true )
					{
						// An empty payload means nothing is stored in the cloud yet, so the local
						// state is kept unchanged.
						if ( result.payload.Length > 0 )
						{
							Merge( FileIO.Deserialize< User >( result.payload, true ) );
						}
						else
						{
							Debug.Log( "ServerAssistant - Fetch() : User has nothing to retrieve." );
						}
					}
					else
					{
						Debug.LogWarning( "ServerAssistant - Fetch() : Retrieving server data failed with error: " + result.error );
					}

					if ( callback != null )
					{
						callback();
					}
				});
			}
			else if ( callback != null )
			{
				callback();
			}
		}


		private static void Merge( User serverUser )
		{
			Debug.Log( "ServerAssistant - Merge()" );

			// This will update the save with the player's progress
			UserAssistant.LocalUser.Merge( serverUser );
		}
    }
}
