// Stand-in for the MyMsgPack library that the game's scripts pack their server requests with.
// BoxingPacker packs boxed values (maps, lists, numbers, strings) to MessagePack bytes and back,
// handing the work on to the MessagePack package.
using MessagePack;
using MessagePack.Resolvers;

namespace MyMsgPack
{
	public class BoxingPacker
	{
		static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options;

		public byte[] Pack(object o)
		{
			return MessagePackSerializer.Serialize<object>(o, options);
		}

		// Maps come back as Dictionary<object, object>, arrays as object[].
		public object Unpack(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<object>(buf, options);
		}
	}
}
