/*
 * Base for remoting objects whose lease never expires, because a null lifetime service means
 * infinite lifetime.
 */
using System;

namespace Torrimex.RemotingCommon
{
	public abstract class LiveForeverMarshalByRefObject : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
