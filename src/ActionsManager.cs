/*
 * Holds a server connection descriptor, credentials and action link set XML given at construction,
 * plus target and referral action links supplied later through Initialize. Initialize must run
 * before an active link can be set, since the setter accepts only a link contained in
 * TargetActionLinks; an accepted change raises ActiveTargetActionLinkChanged.
 */
using System;
using System.Linq;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Common;

namespace FPMXLClient
{
	public class ActionsManager
	{
		internal ConnectionDescriptor ServerConnectionDescriptor
		{
			get;
			private set;
		}

		internal BPCCredentials SSOCredentials { get; set; }

		private IActionLink _activeActionLink;
		public IActionLink ActiveTargetActionLink
		{
			get { return _activeActionLink; }
			set
			{
				// A null, unchanged or unlisted value is ignored, so the previous active link
				// stays and no event fires.
				if (_activeActionLink != value && value != null && TargetActionLinks != null && TargetActionLinks.Contains(value))
				{
					_activeActionLink = value;
					OnActiveTargetActionLinkChanged();
				}
			}
		}

		public event EventHandler ActiveTargetActionLinkChanged;

		public string ActionLinkSetXml { get; private set; }

		public IActionLink[] TargetActionLinks { get; private set; }

		public IActionLink ReferralActionLink { get; private set; }

		public ActionsManager(ConnectionDescriptor serverConnectionDescriptor, BPCCredentials ssoCredentials, string actionLinkSetXml)
		{
			if (serverConnectionDescriptor == null)
			{
				throw new ArgumentNullException("serverConnectionDescriptor");
			}
			
			ServerConnectionDescriptor	= serverConnectionDescriptor;
			SSOCredentials				= ssoCredentials;
			ActionLinkSetXml			= actionLinkSetXml;
		}

		public bool IsMs
		{
			get
			{
				return ServerConnectionDescriptor != null && ServerConnectionDescriptor.IsBpcMs();
			}
		}

		public void Initialize(IActionLink[] targetActionLinks, IActionLink activeTargetActionLink, IActionLink referralActionLink)
		{
			TargetActionLinks = targetActionLinks;
			// Runs after TargetActionLinks is assigned so the setter checks membership against the
			// new array; a rejected value keeps the old active link.
			ActiveTargetActionLink = activeTargetActionLink;
			ReferralActionLink = referralActionLink;
		}

		protected virtual void OnActiveTargetActionLinkChanged()
		{
			if (ActiveTargetActionLinkChanged != null)
			{
				ActiveTargetActionLinkChanged(this, EventArgs.Empty);
			}
		}
	}
}
