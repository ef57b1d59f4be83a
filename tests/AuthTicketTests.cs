/*
 * Checks that an AuthTicket is read from JSON with the CompositeIsoDateTimeConverter. Each field
 * maps from its camelCase key. An ISO issued date reads directly, a day-month-year date reads when
 * ISO fails, and text in neither form throws FormatException. Only the issued value varies between
 * tests.
 */
using System;
using Newtonsoft.Json;
using Velnolor.DesktopOrdbog.ViewModels;
using Xunit;

namespace Velnolor.DesktopOrdbog.Tests
{
    public class AuthTicketTests
    {
        private static AuthTicket Read(string issued)
        {
            // The expires value stays ISO, so a failure can only come from the issued text.
            var json = "{\"token\":\"t1\",\"isAuth\":true,\"username\":\"anna\",\"expiresIn\":3600," +
                       "\"issued\":\"" + issued + "\",\"expires\":\"2026-12-13T11:00:00\"}";
            return JsonConvert.DeserializeObject<AuthTicket>(json, new CompositeIsoDateTimeConverter());
        }

        [Fact]
        public void IsoDatesAndDataContractNamesAreRead()
        {
            var ticket = Read("2026-12-13T10:00:00");

            Assert.Equal("t1", ticket.Token);
            Assert.True(ticket.IsAuth);
            Assert.Equal("anna", ticket.Username);
            Assert.Equal(3600, ticket.ExpiresIn);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0), ticket.Issued);
            Assert.Equal(new DateTime(2026, 12, 13, 11, 0, 0), ticket.Expires);
        }

        [Fact]
        public void DanishDateIsReadWhenIsoFails()
        {
            // 13-12-2026 is read as day 13, month 12, giving 13 December at 10:05.
            Assert.Equal(new DateTime(2026, 12, 13, 10, 5, 0), Read("13-12-2026 10:05:00").Issued);
        }

        [Fact]
        public void DateNeitherFormatReadsThrows()
        {
            Assert.Throws<FormatException>(() => Read("ikke en dato"));
        }
    }
}
