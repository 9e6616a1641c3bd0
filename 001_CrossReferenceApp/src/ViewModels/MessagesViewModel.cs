/*
 * Builds grouped lists from a flat message response for display. Header messages open a new group
 * keyed by their Group value, ordinary messages join the latest group, and separator messages are
 * not stored but set Separator to 1 on that group's last message. GroupedMessageList pairs a
 * message list with a key through IGrouping.
 */
using System.Collections.Generic;
using System.Linq;
using CrossReferenceApp.Models;
using CrossReferenceApp.Services;
using Plugin.Connectivity;

namespace CrossReferenceApp.ViewModels
{
    public class MessagesViewModel
    {
        MessageResponse MessageResponse { get; set; }

        public string Title { get; set; }
        public List<GroupedMessageList> Messages { get; set; } = new List<GroupedMessageList>();
        public MessagesViewModel(MessageResponse response)
        {
            MessageResponse = response;
            Title = response.Title;

            // Null until the first header arrives, so messages and separators before any header
            // are ignored.
            GroupedMessageList previousData = null;

            foreach (var message in response.ListOfMsg)
            {
                if (message.IsHeader)
                {
                    previousData = new GroupedMessageList();
                    previousData.Key = message.Group;
                    Messages.Add(previousData);
                }

                else if (message.IsSeparator)
                {
                    // A separator right after a header has no message to mark and is dropped.
                    if (previousData != null && previousData.Count > 0)
                    {
                        previousData.Last().Separator = 1;
                    }
                }

                else
                {
                    if (previousData != null)
                    {
                        previousData.Add(message);
                    }
                }
            }
           

        }
    }

    public class GroupedMessageList : List<Message>, IGrouping<string, Message>
    {
        public string Key { get; set; }
    }
}
