/*
 * Byte-valued enums for the status of a response and the kind of payload it carries. The streaming
 * reader compares a command's response type with SensorData and EventData to choose how to decode
 * the bytes it received.
 */
namespace LanraTix.Enlight.Communication
{
   /// <summary>
   /// Status codes for a response, one byte each, numbered from Success upward.
   /// </summary>
   internal enum EnlightResponseStatus : byte { Success = 0x00,
                                                Failed = 0x01,
                                                ErrorProcessing = 0x02,
                                                AccessDenied = 0x03,
                                                InvalidCommand = 0x04,
                                                InvalidNumberArguments = 0x05,
                                                InvalidArgument = 0x06 };
   /// <summary>
   /// Kind of payload in a response. Command replies and streamed sensor or event frames are told
   /// apart by this byte.
   /// </summary>
   internal enum EnlightResponseType : byte
   {
      CommandResponse = 0x00,
      SensorData= 0x01,
      ArchiveData = 0x02,
      EventData = 0x03
   }
}
