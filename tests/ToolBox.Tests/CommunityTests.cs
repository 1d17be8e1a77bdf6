using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace ToolBox.Tests
{
    [Collection("server")]
    public sealed class CommunityTests
    {
        private static readonly Guid Demo = new Guid("3f2b8c1e-5d4a-4e8f-9a6b-1c2d3e4f5a6b");

        private static readonly Guid Artist = new Guid("7a1e2b3c-4d5e-4f60-8a9b-0c1d2e3f4a5b");

        [Fact]
        public async Task A_like_is_counted_once_and_a_second_like_takes_it_back()
        {
            Assert.Equal("点赞成功", UserRepository.LikeTopiccomment(Demo, "demo", 0L, "1").message);
            Assert.Equal("点赞成功", UserRepository.LikeTopiccomment(Artist, "artist", 0L, "1").message);
            List<CircleContent> feed = (await UserRepository.getrenderdata(1, 4, Demo)).data;
            Assert.Equal(new long[] { 2, 1 }, feed.ConvertAll(t => t.topicId));
            Assert.Equal(2, feed[1].likeCount);
            Assert.Equal("artist", feed[1].userName);

            CommunityResult again = UserRepository.LikeTopiccomment(Demo, "demo", 0L, "1");
            Assert.True(again.result);
            Assert.NotEqual("点赞成功", again.message);
            Assert.Equal(1, (await UserRepository.getrenderdata(2, 1, Demo)).data[0].likeCount);

            Assert.Equal("点赞成功", UserRepository.LikeTopiccomment(Demo, "demo", 1L, "1").message);
            Assert.Equal(1, UserRepository.gettopiccomment(1, 1, 10, Demo).data[0].LikeCount);
            Assert.False(UserRepository.LikeTopiccomment(Demo, "demo", 0L, "99").result);
        }

        [Fact]
        public void A_comment_and_a_reply_are_stored_and_listed_newest_first()
        {
            Assert.True(UserRepository.savecomment(Artist, "artist", 2, "OptiX, with a motion vector pass.").result);
            List<TopicComment<List<CommentReply>>> comments = UserRepository.gettopiccomment(2, 1, 10, Artist).data;
            TopicComment<List<CommentReply>> comment = Assert.Single(comments);
            Assert.Equal("OptiX, with a motion vector pass.", comment.Content);
            Assert.Equal("artist", comment.UserName);

            Assert.True(UserRepository.saverecomment(Demo, "demo", comment.CommentId, "Thanks!", 0L).result);
            Assert.True(UserRepository.saverecomment(Artist, "artist", comment.CommentId, "You are welcome.", 0L).result);
            List<CommentReply> replies = UserRepository.getrecomment(comment.CommentId, 1, 10).data;
            Assert.Equal(new[] { "You are welcome.", "Thanks!" }, replies.ConvertAll(r => r.Content));
            Assert.Equal(2, UserRepository.gettopiccomment(2, 1, 10, Artist).data[0].Replies.Count);
            Assert.Equal("点赞成功", UserRepository.likerecomment(Artist, "artist", replies[1].ReplyId).message);
            Assert.Equal(1, UserRepository.getrecomment(comment.CommentId, 1, 10).data[1].LikeCount);

            Assert.False(UserRepository.savecomment(Demo, "demo", 99, "Lost.").result);
            Assert.False(UserRepository.saverecomment(Demo, "demo", 99, "Lost.", 0L).result);
        }

        [Fact]
        public void Following_an_author_twice_follows_then_unfollows()
        {
            CommunityResult follow = UserRepository.togglefollow(Demo, Artist);
            Assert.True(follow.result);
            Assert.Equal(StringDecoder.Decode(-2010408331), follow.message);
            Assert.Equal(StringDecoder.Decode(-2010408367), UserRepository.togglefollow(Demo, Artist).message);
        }
    }
}
