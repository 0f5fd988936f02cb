using AlleRo;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using System;
using System.Windows.Threading;

namespace PsrClientLayer.Utils
{
    public static class ExternalLinkHelper
    {
        public static bool ParseExternalLink(string message)
        {
            // Clears earlier results first, so a failed parse leaves all four parsed values null.
            // Message is set only on success and otherwise keeps its earlier value.
            ParsedType = null;
            ParsedId = null;
            ParsedType2 = null;
            ParsedId2 = null;

            if (String.IsNullOrWhiteSpace(message))
            {
                return false;
            }

            try
            {
                // Strips the prefix and any '/', ' ', '\\' or '.' at both ends before base64
                // decoding, and malformed base64 ends in the catch with false.
                var encodedMessage = JalrotorStringFunc.GetText(Convert.FromBase64String(message.Replace("ps8://", "").Trim('/', ' ', '\\', '.')));
                var splittedEncodedMessage = encodedMessage.Split(';');

                if (splittedEncodedMessage.Length == 0 || splittedEncodedMessage.Length > 2)
                {
                    return false; 
                }

                // A part that GetCommand rejects leaves its pair null. Only the first pair decides
                // the result, and the second is optional.
                var command = GetCommand(splittedEncodedMessage[0]);
                if (command != null)
                {
                    ParsedType = command.Item1;
                    ParsedId = command.Item2;
                }

                if (splittedEncodedMessage.Length == 2)
                {
                    var command2 = GetCommand(splittedEncodedMessage[1]);
                    if (command2 != null)
                    {
                        ParsedType2 = command2.Item1;
                        ParsedId2 = command2.Item2;
                    }
                }

                if (ParsedType != null && ParsedId != null)
                {
                    Message = message;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
    
        public static string CreateExternalLink(ExternalLinkTypes type, Guid id, ExternalLinkTypes? type2 = null, Guid? id2 = null)
        {
            var encodedId = ShortGuid.Encode(id);
            // The enum is written as its short number, so type 3 with an id X becomes "3:X". A
            // second pair is added only when both type2 and id2 are given.
            var result = string.Format("{0}:{1}", (short)type, encodedId);
            if (type2 != null && id2 != null)
            {
                encodedId = ShortGuid.Encode((Guid)id2);
                result = string.Format("{0};{1}:{2}", result, (short)type2, encodedId);
            }
            return "ps8://" + Convert.ToBase64String(JalrotorStringFunc.GetBytes(result));
        }

        public static string Message { get; private set; }
        
        /// <summary>
        /// Parses one "number:shortguid" part, casting any number that fits a short to the enum. A
        /// wrong part count, a bad number or a failed decode gives null.
        /// </summary>
        private static Tuple<ExternalLinkTypes, Guid> GetCommand(string message)
        {
            try
            {
                var splittedMessage = message.Split(':');
                if (splittedMessage.Length != 2)
                {
                    return null;
                }

                if (!short.TryParse(splittedMessage[0], out var typeValue))
                {
                    return null;
                }

                var type = (ExternalLinkTypes)typeValue;
                var id = ShortGuid.Decode(splittedMessage[1]);

                return new Tuple<ExternalLinkTypes, Guid>(type, id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void ResetProtocolMessage()
        {
            ParsedType = null;
            ParsedId = null;
            ParsedType2 = null;
            ParsedId2 = null;
            Message = null;
        }
        public static ExternalLinkTypes? ParsedType { get; private set; }
        public static Guid? ParsedId { get; private set; }
        public static ExternalLinkTypes? ParsedType2 { get; private set; }
        public static Guid? ParsedId2 { get; private set; }

    }
}
