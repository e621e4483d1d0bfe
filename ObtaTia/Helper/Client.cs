/*
 * A plain queue-client record that is serialized to and from JSON with Newtonsoft's default
 * settings; whether it is empty is judged by Number alone.
 */
using System;
using Newtonsoft.Json;

namespace ObtaTia.Helper
{
    public class Client
    {
        public String Number { get; set; }

        public int ID { get; set; }

        public String Info { get; set; }

        public String Service { get; set; }

        public Client()
        {
        }
        /// <summary>
        /// Only Number decides emptiness, and ToNull clears only Number, so ID, Info and Service
        /// keep their old values.
        /// </summary>
        public bool IsEmpty() => Number == null;

        public void ToNull()
        {
            Number = null;
        }
        /// <summary>
        /// Copies all four fields from client, which must not be null.
        /// </summary>
        public void Update(Client client)
        {
            Number = client.Number;
            ID = client.ID;
            Info = client.Info;
            Service = client.Service;
        }
        public String ToJson()
        {
            String json = JsonConvert.SerializeObject(this);
            return json;
        }
        public static Client FromJson(String json)
        {
            Client client = JsonConvert.DeserializeObject<Client>(json);
            return client;
        }
    }
}
