/*
 * Stores one character's price, soul, index, name and buffs, which setters fill in after
 * construction.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Quatevia.Character
{
	public class CharacterData
	{
		private int m_Price = 0;
		private int m_Soul = 0;
		private int m_Index = 0;
		private string m_Name;
		private List<BuffData> m_Buff = new List<BuffData>();
		
		public CharacterData(){}
		
		/// <summary>
		/// Negative values are ignored, so the current index (0 by default) stays.
		/// </summary>
		public void setIndex( int index ) { if( index >= 0 ) { m_Index = index; } }
		/// <summary>
		/// Null or a single space is ignored, leaving the earlier name (null at first); an empty
		/// string still passes.
		/// </summary>
		public void setName( string name ) { if( name != " " && name != null ) { m_Name = name; } }
		public void setBuffData( BuffData data ) { m_Buff.Add( data ); }
		public void setPrice( int price ) { m_Price = price; }
		public void setSoul( int soul ) { m_Soul = soul; }
		
		public int getIndex( ) { return m_Index; }
		public string getName( ) { return m_Name; }
		/// <summary>
		/// Returns the live list, so edits made by callers change this character's buffs.
		/// </summary>
		public List<BuffData> getBuffData( ) { return m_Buff; }
		public int getPrice( ) { return m_Price; }
		public int getSoul( ) { return m_Soul; }
	}
}
