/*
 * Holds one character buff: a trap type plus two pairs of compute type and value, one plain and
 * one Appear. The setters are private, so only the constructor sets the values.
 */
using UnityEngine;
using Quatevia.Config;

namespace Quatevia.Character
{
	public class BuffData
	{
		
		private TrapTypeConfig _TrapType;
		public TrapTypeConfig TrapType {
			get {return _TrapType;}
			private set {_TrapType=value;}
		} 
		
		private ComputeType _Compute;
		public ComputeType Compute {
			get {return _Compute;}
			private set {_Compute=value;}
		} 
		private ComputeType _AppearCompute;
		public ComputeType AppearCompute {
			get {return _AppearCompute;}
			private set {_AppearCompute=value;}
		}
		
		private int _BuffValue;
		public int BuffValue {
			get {return _BuffValue;}
			private set {_BuffValue=value;}
		} 
		private int _AppearBuffValue;
		public int AppearBuffValue {
			get {return _AppearBuffValue;}
			private set {_AppearBuffValue=value;}
		} 
		
		/// <summary>
		/// The parameters follow the order in which CharacterDataReader parses the TrapType,
		/// ComputeType, AComputeType, Value and AValue attributes.
		/// </summary>
		public BuffData (TrapTypeConfig tt, ComputeType ct,ComputeType ct2, int value ,int value2)
		{
			TrapType = tt;
			Compute = ct;
			AppearCompute = ct2;
			BuffValue = value;
			AppearBuffValue = value2;
		}
		
	}
}
