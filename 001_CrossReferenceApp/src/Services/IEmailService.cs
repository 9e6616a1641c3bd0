/*
 * Email composition contract; the completion callback is optional, defaulting to null.
 */
using System;

namespace CrossReferenceApp.Services
{
	public interface IEmailService
	{
		void ComposeEmail(string to, string subject, string body, Action onSendComplete = null);
	}
}
