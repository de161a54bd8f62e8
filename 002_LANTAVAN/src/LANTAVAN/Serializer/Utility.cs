/*
 * Holds two reversible transforms the serializer wrappers use. In each, true applies the change
 * and false undoes it.
 */
using UnityEngine;
using System;

namespace LANTAVAN.Serializer
{
	public class Utility
	{
		private const int _SEED = 1313;
		private const int _SHIFT = 13;


		public Utility()
		{

		}


		public static string ObfuscateString( string obj, bool positiveRange )
		{
			int lowValue = Convert.ToInt32( char.MinValue );
			int highValue = Convert.ToInt32( char.MaxValue );

			char[] ch = obj.ToCharArray();

			int shift = _SHIFT;

			if ( !positiveRange )
			{
				shift *= -1;
			}

			for ( int x = 0; x < ch.Length; x++ )
			{
				// Each char moves by 13, and values past the char range wrap by 65535. For
				// example, 65530 + 13 = 65543 becomes 8, and undoing gives 8 - 13 = -5, which
				// becomes 65530 again.
				int value = Convert.ToInt32( ch[ x ] ) + shift;

				if ( value > highValue )
				{
					value -= highValue;
				}
				else if ( value < lowValue )
				{
					value += highValue;
				}

				ch[ x ] = Convert.ToChar( value );
			}

			return new string( ch );
		}


		public static byte[] ObfuscateBytes( byte[] bytes, bool positiveRange )
		{
			// No copy is made, so the caller's array is changed in place and returned.
			byte[] convertedBytes = bytes;

			// The fixed seed repeats the offset sequence on every call, which is what lets false
			// cancel true. The global generator is reseeded from the clock afterwards.
			UnityEngine.Random.seed = _SEED;

			for ( int x = 0; x < bytes.Length; x++ )
			{
				int current = UnityEngine.Random.Range( 0, 1000 );

				if ( positiveRange )
				{
					current *= -1;
				}

				// The cast keeps the low eight bits, so 300 adds 44, while -300 adds 212, which
				// lowers the byte by 44 modulo 256.
				convertedBytes[ x ] += ( byte ) current;
			}

			UnityEngine.Random.seed = ( int ) DateTime.UtcNow.Ticks;

			return convertedBytes;
		}
	}
}
