/*
 * Events raised by the SlimDX controller layer. The only event is a change in connected devices.
 */
namespace JumpKing.Controller.Slim
{
	enum SlimEvent
	{
		None,
		ConnectedDeviceChanged,
	};
}
