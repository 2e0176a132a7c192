/*
 * A notification for one action that uses NotificationBase behaviour unchanged.
 */
namespace BraviDor.Data
{
	public class NotificationPoshAction : NotificationBase
	{
	}
}
