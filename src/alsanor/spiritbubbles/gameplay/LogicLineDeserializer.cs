/*
 * Builds the level's logic lines from config and hands out senders and receivers over them. One
 * line is made for each receiver ref of each sender and stored in both that sender's list and that
 * receiver's list, so triggering a sender reaches its receivers. The Resolve calls wrap those
 * shared lists, and each unknown id throws KeyNotFoundException.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicLineDeserializer
    {
        private readonly Dictionary<int, List<LogicLine>> linesBySenderId;
        private readonly Dictionary<int, List<LogicLine>> linesByReceiverId;
        private readonly List<LogicLine> logicLines;

        public LogicLineDeserializer(LevelConfig levelConfig)
        {
            linesBySenderId = new Dictionary<int, List<LogicLine>>();
            linesByReceiverId = new Dictionary<int, List<LogicLine>>();
            logicLines = new List<LogicLine>();

            var senders = levelConfig.logic.logicSenders;
            var receivers = levelConfig.logic.logicReceivers;

            // Registered first so that every receiverRef below finds a list.
            foreach (LogicConnectionReceiverConfig receiverConfig in receivers)
            {
                linesByReceiverId[receiverConfig.id] = new List<LogicLine>();
            }

            foreach (LogicConnectionSenderConfig senderConfig in senders)
            {
                linesBySenderId[senderConfig.id] = new List<LogicLine>();

                // Example: sender 1 with refs [5, 6] yields two lines, both in sender 1's list and
                // one in each of receivers 5 and 6.
                foreach (int receiverId in senderConfig.receiverRefs)
                {
                    var line = new LogicLine();
                    logicLines.Add(line);
                    linesBySenderId[senderConfig.id].Add(line);
                    linesByReceiverId[receiverId].Add(line);
                }
            }
        }

        public List<LogicLine> LogicLines
        {
            get { return logicLines; }
        }

        public LogicSender ResolveSenderLines(int senderId)
        {
            return new LogicSender(linesBySenderId[senderId]);
        }

        public LogicReceiver ResolveReceiverLines(int receiverId)
        {
            return new LogicReceiver(linesByReceiverId[receiverId]);
        }
    }
}
