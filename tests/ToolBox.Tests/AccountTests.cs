using System.Collections.Generic;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace ToolBox.Tests
{
    [Collection("server")]
    public sealed class AccountTests
    {
        private readonly ServerFixture fixture;

        public AccountTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static User SignIn(string userName, string password)
        {
            string errMsg = string.Empty;
            return UserRepository.Login(userName, password, ref errMsg);
        }

        [Fact]
        public void Balance_and_level_are_given_for_a_signed_in_user_and_no_balance_for_an_unknown_token()
        {
            User user = SignIn("demo", "demo123");

            balanceResult balance = UserRepository.getUserBalance(user.Token, "zh-CN");
            Assert.Equal("128.50", balance.balance);
            Assert.Equal("28.50", balance.draw_balance);
            userLevelResult level = UserRepository.userLevel(user.ID);
            Assert.Equal(3, level.RenderLevel);
            Assert.Equal("356.20", level.AccountCost);
            Assert.Equal("55.00", level.RollCost);

            Assert.Null(UserRepository.getUserBalance("no-such-token", "zh-CN"));
        }

        [Fact]
        public void The_waiting_coupon_is_received_once_and_then_listed_with_the_others()
        {
            string userId = SignIn("demo", "demo123").ID.ToString();
            CouponData<List<UserCoupon>> before = RenderingRepository.GetUserRolls(userId);
            Assert.True(before.success);
            Assert.Equal(new long[] { 1, 2 }, before.data.ConvertAll(c => c.Id));
            Assert.Equal(8.5m, before.data[1].Value);
            Assert.Equal("2099-03-31", before.data[1].ExpiredTimeString);

            CouponData<CouponDetail> received = RenderingRepository.GetRollOnTkClientClick(userId);
            Assert.True(received.success);
            Assert.Equal(2, received.data.type);
            Assert.Equal("2099-12-31", received.data.ExpiredTimeString);
            Assert.Equal(3, RenderingRepository.GetUserRolls(userId).data.Count);

            CouponData<CouponDetail> again = RenderingRepository.GetRollOnTkClientClick(userId);
            Assert.False(again.success);
            Assert.Equal("No coupon is waiting for you.", again.message);
        }

        [Fact]
        public void A_phone_is_bound_with_the_code_sent_to_it_and_refused_with_another_and_the_sign_in_then_names_it()
        {
            User user = SignIn("demo", "demo123");
            Assert.True(string.IsNullOrEmpty(user.Phone));
            Assert.True(RenderingRepository.GetUserCode(user.ID, "13812345678").success);
            string code = fixture.Server.State.smsCodes[user.ID].Code;

            BindingResultData wrong = RenderingRepository.BindingNumber(user.ID, "13812345678", code == "000000" ? "111111" : "000000");
            Assert.False(wrong.success);
            Assert.Equal("Wrong verification code.", wrong.message);
            Assert.False(RenderingRepository.BindingNumber(user.ID, "13900000000", code).success);

            Assert.True(RenderingRepository.BindingNumber(user.ID, "13812345678", code).success);
            Assert.Equal("13812345678", fixture.Server.State.accounts.Find(a => a.UserId == user.ID).Phone);
            Assert.False(RenderingRepository.BindingNumber(user.ID, "13812345678", code).success);
            Assert.Equal("13812345678", SignIn("demo", "demo123").Phone);
        }

        [Fact]
        public void The_session_token_is_renewed_while_signed_in_and_refused_after_sign_out()
        {
            User user = SignIn("artist", "render!");
            ClientTokenResult renewed = UserRepository.GetSsoToken("artist", "zh-CN");
            Assert.True(renewed.status);
            Assert.NotEqual(user.Token, renewed.info);
            Assert.Null(UserRepository.getUserBalance(user.Token, "zh-CN"));
            Assert.NotNull(UserRepository.getUserBalance(renewed.info, "zh-CN"));

            UserRepository.UserSignOut("artist", "zh-CN");
            Assert.Null(UserRepository.getUserBalance(renewed.info, "zh-CN"));
            Assert.False(UserRepository.GetSsoToken("artist", "zh-CN").status);
        }

        [Fact]
        public async Task The_client_token_that_the_second_main_window_loads_is_a_session_that_the_other_calls_accept()
        {
            User user = SignIn("demo", "demo123");
            ClientTokenResult token = await ToolRepository.GetClientToken(user.Token, "zh-CN");
            Assert.True(token.status);
            Assert.NotNull(UserRepository.getUserBalance(token.info, "zh-CN"));
            Assert.True((await ToolRepository.GetSearchTools(token.info, "", "zh-CN")).status);
        }
    }
}
