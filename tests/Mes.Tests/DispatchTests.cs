using Xunit;

namespace Mes.Tests
{
    public class DispatchTests
    {
        [Fact]
        public void BarCodeFromBroker_ReachesFunction1060_AnswerOnStationTopic()
        {
            Line.Start();
            var got = Line.Listen("MES/Station/TS01");
            Line.Send("BarCode|1|TS01|XYZ-1");
            // Line.Next drops every message it takes that lacks the prefix, so BarCodeData has to
            // arrive before Notice or the Notice would be used up by this first wait.
            Assert.Equal("MES|BarCodeData|TS01|XYZ-1", Line.Next(got, "MES|BarCodeData"));
            Assert.Equal("MES|Notice|TS01|1", Line.Next(got, "MES|Notice"));
        }

        [Fact]
        public void PlcChangeInPlcSim_ReachesFunction1060AsPlcMessage()
        {
            Line.Start();
            // Writing 0 first means the later 1 is a change the server reacts to. The pause and
            // the later Listen keep messages caused by this reset out of the collection.
            Line.Plc("W " + Line.Adr(63) + " 0");
            System.Threading.Thread.Sleep(500);
            var got = Line.Listen("MES/Station/TS01");
            Line.Plc("W " + Line.Adr(63) + " 1");
            Assert.Equal("MES|PlcStatus|TS01|1", Line.Next(got, "MES|PlcStatus"));
        }

        [Fact]
        public void MessageForUnknownStation_IsDropped()
        {
            Line.Start();
            var got = Line.Listen("MES/Station/NOSUCH");
            Line.Send("BarCode|1|NOSUCH|XYZ-1");
            // Passes only if no message starting with "MES|" reaches the NOSUCH topic within 2000
            // ms.
            Assert.Null(Line.Next(got, "MES|", 2000));
        }
    }
}
