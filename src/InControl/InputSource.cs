/*
 * Shared InControl declarations: a listener contract that turns listen options and a device into a
 * BindingSource, enums for binding kinds and rejection reasons, device classes and styles, value
 * ranges, touch layout and log levels, plus a few small data structs. The two Native structs use
 * sequential layout, so their fields sit in memory in declared order, the form needed when a
 * struct is marshalled to unmanaged code.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using XInputDotNetPure;

namespace InControl
{
	public interface BindingSourceListener 
	{
		void Reset();
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}


	public enum BindingSourceRejectionType
	{
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}


	public enum BindingSourceType
	{
		None,                     // For extension purposes.
		DeviceBindingSource,      // For any controller type.
		KeyBindingSource,         // For regular, non-modifier keys.
		MouseBindingSource,       // For mouse button and motion.
		UnknownDeviceBindingSource
	}


	public enum DragAxis
	{
		/// <summary>
		/// Explicit values pin Both to 0, so a default-initialized DragAxis is Both.
		/// </summary>
		Both = 0,
		Horizontal = 1,
		Vertical = 2
	}
	

	/// <summary>
	/// Backed by ushort, so each value occupies two bytes instead of the default four.
	/// </summary>
	public enum NativeDeviceTransportType : ushort
	{
		Unknown = 0,
		USB = 1,
		Bluetooth = 2
	}


	[Serializable, StructLayout( LayoutKind.Sequential )]
	public struct NativeInputOptions
	{
		public UInt16 updateRate;
		public bool enableXInput;
		public bool preventSleep;
	}


	public interface IUpdateable
	{
		void Update( ulong updateTick, float deltaTime );
	}
	

	public interface InputControlSource
	{
		float  GetValue( InputDevice inputDevice );
		bool   GetState( InputDevice inputDevice );
	}


	public enum InputDeviceClass 
	{
		Unknown,
		Keyboard,
		Mouse,
		Controller,
		Remote,
		FlightStick
	}


	public enum InputDeviceStyle
	{
		Unknown,
		Xbox360,
		XboxOne,
		PlayStation2,
		PlayStation3,
		PlayStation4,
		PlayStationVita,
		PlayStationMove,
		Ouya,
		Steam,
		AppleMFi,
		AmazonFireTV,
		NVIDIAShield,
		NintendoNES,
		NintendoSNES,
		Nintendo64,
		NintendoGameCube,
		NintendoWii,
		NintendoWiiU,
		NintendoSwitch,
		Vive,
		Oculus
	}


	/// <summary>
	/// None is the first member, so a default-initialized InputRangeType is None.
	/// </summary>
	public enum InputRangeType
	{
		None,
		MinusOneToOne,		//              middle
		OneToMinusOne,		//              middle
		ZeroToOne,		// bottom or left
		ZeroToMinusOne,		// bottom or left
		OneToZero,		// top or right
		MinusOneToZero,		// top or right
		ZeroToNegativeInfinity,	// unlimited bottom or left
		ZeroToPositiveInfinity,	// unlimited top or right
		Everything
	}


	public enum LockAxis
	{
		None,
		Horizontal,
		Vertical
	}


	/// <summary>
	/// Four unsigned 32-bit fields laid out as major, minor, patch, build in that order.
	/// </summary>
	[Serializable, StructLayout( LayoutKind.Sequential )]
	public struct NativeVersionInfo
	{
		public UInt32 major;
		public UInt32 minor;
		public UInt32 patch;
		public UInt32 build;
	}


	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}


	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}


	public enum TouchType
	{
		Direct,
		Indirect,
		Stylus,
		Mouse
	}


	public enum TouchUnitType
	{
		Percent,
		Pixels
	}


	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}


	/// <summary>
	/// Pairs message text with its severity; a default instance has null text and type Info, since
	/// Info is member 0.
	/// </summary>
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
