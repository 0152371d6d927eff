/*
 * Reads an event's questions and the answers to one question, and records a person's chosen
 * answer, all through GETs to the general service. Each call builds its query from the ids, reads
 * the body with its own HttpClient and parses it with Newtonsoft. The QuestionId and AnswerId sent
 * to the service are ints.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class QuestionsWebServices
    {
        public async Task<List<Question>> GetAllQuestion(string EventId)
        {
            List<Question> data;

            string url = string.Format("{0}GetAllQuestion?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<Question>>(response);
            }
            return data;
        }

        public async Task<List<Answer>> GetAllAnswer(int QuestionId, string EventId)
        {
            List<Answer> data;

            // QuestionId is an int, so it is formatted into the query as digits; for example, 12
            // gives "QuestionId=12".
            string url = string.Format("{0}GetAllAnswer?QuestionId={1}&EventId={2}", Constant.UrlGeneralService, QuestionId, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<Answer>>(response);
            }
            return data;
        }

        public async Task<Response> AddQuestionAnswer(string PersonId, int QuestionId, int AnswerId, string EventId)
        {
            Response data;

            // The answer is recorded with a GET whose query carries all four ids; nothing is sent
            // in a body.
            string url = string.Format("{0}AddQuestionAnswer?PersonId={1}&QuestionId={2}&AnswerId={3}&EventId={4}", Constant.UrlGeneralService, PersonId, QuestionId, AnswerId, EventId);

            using (var httpClient = new HttpClient())
            {
                // A non-success status throws before any Response is parsed, so a failed Response
                // comes only from a successful status.
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Response>(response);
            }
            return data;
        }
    }
}
