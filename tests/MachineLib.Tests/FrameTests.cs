using System;
using MachineLib.Machine;
using MachineLib.MachineFactory;
using UtilsLib.IO.Log;
using Xunit;

namespace MachineLib.Tests
{
    public class FrameTests
    {
        private class KioskFactory : ChargeMachineFactory
        {
            public override RFMachine CreateInstance(string machineNo, ILog log)
            {
                return null;
            }
        }

        [Fact]
        public void BuiltFrameCarriesMachineNoAndPassesCrcUntilAByteFlips()
        {
            KioskFactory factory = new KioskFactory();
            byte[] frame = factory.BuildReturnData(factory.BuildBaseData("258", "4"), new byte[] { 0x11, 0x22, 0x33 });

            Assert.Equal(new byte[] { 0x50, 0x4D, 0x31, 0x35, 0x01, 0x02, 0x00, 0x0E, 0x04, 0x11, 0x22, 0x33 }, frame[..12]);
            Assert.True(factory.CheckCheckBit(frame));
            Assert.Equal("258", factory.GetMachineNo(frame));

            frame[10] ^= 0x01;
            Assert.False(factory.CheckCheckBit(frame));
        }
    }
}
