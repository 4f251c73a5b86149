/*
 * Turns "onUntypedMessageReceive" and "onTextMessageReceive" callback messages into Message and
 * TextMessage objects and delivers them to a callback that implements the matching interface. The
 * two interface checks run independently, so a callback implementing both is tested against each.
 * The method name then decides which one, if any, fires.
 */
using System.Collections;

namespace Evsarix
{
	public class MessageUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public MessageUnityMessageHandler ()
		{
		}

		public void HandleMessage (EvsarixCallbackUnityMessage evsarixUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if( evsarixCallback is IUntypedMessagecallback)
			{

			  IUntypedMessagecallback untypedMessageCallback = evsarixCallback as IUntypedMessagecallback;
				string method = evsarixUnityMessage.Method;
				switch (method) {
				case "onUntypedMessageReceive":
						// Every Opt lookup returns null instead of throwing. A message without
						// params or without a "message" table still builds a Message whose fields
						// are all null.
						Hashtable messageTable = evsarixUnityMessage.Params.OptTable("message");

						string objectId = messageTable.OptString("objectId");
						string source = messageTable.OptString("source");
						Hashtable cargo = messageTable.OptTable("cargo");
						Hashtable attachmentTable = messageTable.OptTable("attachment");
						// An Attachment is always created, even when the "attachment" table is
						// missing; its fields are then null. A non-null Attachment therefore does
						// not mean one was sent.
						Attachment attachment = new Attachment(attachmentTable.OptString("url"),attachmentTable.OptString("checksum"),attachmentTable.OptString("fileName"),attachmentTable.OptTable("cargo"));
						Message msg = new Message(objectId,source,cargo,attachment);
						untypedMessageCallback.OnUntypedMessageReceive(msg);
						
					break;
				}
			}
			if(evsarixCallback is ITextMessageCallback)
			{
				
				ITextMessageCallback textMsgCallback = evsarixCallback as ITextMessageCallback;
				string method = evsarixUnityMessage.Method;
				switch (method) {
				case "onTextMessageReceive":
					Hashtable textmessageTable = evsarixUnityMessage.Params.OptTable("message");
					
					string textObjectId = textmessageTable.OptString("objectId");
					string textSource = textmessageTable.OptString("source");
					Hashtable textCargo = textmessageTable.OptTable("cargo");
					Hashtable textAttachmentTable = textmessageTable.OptTable("attachment");
					Attachment textAttachment = new Attachment(textAttachmentTable.OptString("url"),textAttachmentTable.OptString("checksum"),textAttachmentTable.OptString("fileName"),textAttachmentTable.OptTable("cargo"));
					// Built from the same fields as an untyped message. The text itself is not
					// read here; TextMessage.GetText fetches it from the native side by object id.
					TextMessage msg = new TextMessage(textObjectId,textSource,textCargo,textAttachment);
					textMsgCallback.OnTextMessageReceive(msg);
					
					break;
				}
			}

		}
	}
}
