/*
 * Lazily builds one shared manager that keeps CharacterData in insertion order and looks entries
 * up by list position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Quatevia.Character
{
	public class CharacterDataManager
	{
		private List<CharacterData> _characterdata = new List<CharacterData>();
		private CharacterDataManager() {}
		
		static private CharacterDataManager instance = null;
		static private CharacterDataReader CDR = new CharacterDataReader();
		
		static public CharacterDataManager Instance
		{
			get
			{
				if( instance == null )
				{
	                // Assigning instance before startRead means any Instance access during reading
	                // gets this object instead of starting another read.
	                instance   = new CharacterDataManager();
					CDR.startRead();
				}
				return instance;
			}
		}
		
		public void setCharacterData( CharacterData chardata ) {
			_characterdata.Add( chardata );
		}
		
		public CharacterData getCharacterDataByIndex( int index )
		{
			// With three entries, index 3 returns a fresh default object (price 0, null name); a
			// negative index throws from the list.
			return index < _characterdata.Count ? _characterdata[ index ]: new CharacterData();
		}
		
		public void init( ) { }
	}
}
