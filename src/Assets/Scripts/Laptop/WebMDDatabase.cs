/*
 * Provides a fixed, in-memory catalogue of illness articles for the in-game browser. A static
 * constructor fills a dictionary keyed by integer id on first use of the class, and every accessor
 * reads from that dictionary. Entries are flagged as relevant or common, and two query methods
 * split the catalogue on that flag. Nothing in this file adds, removes or edits entries after
 * initialization.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Laptop
{
    /// <summary>
    /// One article: an id, a relevance flag and four text sections. Properties have public setters,
    /// so callers holding an instance can change it, and the change shows in later lookups because
    /// the dictionary stores the same object.
    /// </summary>
    public class IllnessData
    {
        /// <summary>
        /// Set equal to the dictionary key used in InitializeData; nothing enforces that, so the
        /// two must be edited together.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Decides which of the two queries below returns the entry: true for GetRelevantResults,
        /// false for GetCommonResults.
        /// </summary>
        public bool RelevantResult { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Symptoms { get; set; }
        public string Treatment { get; set; }
    }

    public static class WebMDDatabase
    {
        /// <summary>
        /// Assigned only in InitializeData, which the static constructor calls, so it is populated
        /// before any public member runs.
        /// </summary>
        private static Dictionary<int, IllnessData> _database;

        /// <summary>
        /// With the ten entries added in InitializeData this returns 10.
        /// </summary>
        public static int Count
        {
            get { return _database.Count; }
        }

        /// <summary>
        /// Runs once, before the first access to any static member, which guarantees _database is
        /// filled before Count or any lookup reads it.
        /// </summary>
        static WebMDDatabase()
        {
            InitializeData();
        }

        /// <summary>
        /// Filters on the flag and copies the matches into a new list, so callers can change the
        /// list without touching the catalogue. With the current data it returns five entries: ids
        /// 0, 1, 6, 7 and 8.
        /// </summary>
        public static List<IllnessData> GetRelevantResults()
        {
            return _database.Values.Where(x => x.RelevantResult).ToList();
        }

        /// <summary>
        /// The complement of GetRelevantResults. With the current data it returns ids 2, 3, 4, 5
        /// and 9. Every entry lands in exactly one of the two lists.
        /// </summary>
        public static List<IllnessData> GetCommonResults()
        {
            return _database.Values.Where(x => !x.RelevantResult).ToList();
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an id that is not in the dictionary; for an
        /// id that is present but has a null Name, this returns the empty string.
        /// </summary>
        public static string GetName(int id)
        {
            return _database[id].Name ?? string.Empty;
        }

        /// <summary>
        /// Returns the stored object itself, not a copy. An unknown id throws KeyNotFoundException.
        /// </summary>
        public static IllnessData GetIllnessData(int id)
        {
            return _database[id];
        }

        /// <summary>
        /// Builds the ten entries and then registers each under a key equal to its Id.
        /// Dictionary.Add throws ArgumentException on a repeated key, so reusing a key in the block
        /// at the end would fail during static construction.
        /// </summary>
        private static void InitializeData()
        {
            // Key 0, relevant. It is the only entry whose name matches the LandOnBulimiaPage
            // action that BrowserScript checks.
            IllnessData bulimia = new IllnessData()
            {
                Id = 0,
                RelevantResult = true,
                Name = "Bulimia",
                Description = "Bulimia is a type of eating disorder. A person with bulimia often binges on large quantities of food and then purges the food by vomiting, using laxatives, or exercising excessively. Most people with bulimia are a normal weight but think they are overweight. People with bulimia may eat a lot of food in one sitting, fear gaining weight, want to lose weight, be unhappy with their body, make themselves vomit after eating, exercise excessively, or take laxatives or diuretics often.",
                Symptoms = "The symptoms of bulimia include eating a lot of food in one sitting, having a fear of gaining weight, wanting to lose weight, being unhappy with your body, making yourself vomit after eating, exercising excessively, or taking laxatives often.",
                Treatment = "You can help yourself by getting support from your doctor, friends, and family and following your treatment plan. Joining a support group may also help."
            };

            // Key 1, relevant.
            IllnessData PMS = new IllnessData()
            {
                Id = 1,
                RelevantResult = true,
                Name = "Premenstrual Syndrome (PMS)",
                Description = "PMS is a common condition that affects many women during the two weeks prior to their period. Symptoms vary from woman to woman. Generally, they include such things as bloating, irritability, fatigue, breast swelling and tenderness, and depressed mood. Water retention, which can cause up to 3 pounds of weight gain, and migraines are both common symptoms. It isn't clear what causes PMS. But one factor seems to be changes in hormones that occur during the menstrual cycle. A severe form of PMS, marked by such symptoms as major depression and angry outbursts at oneself or at others, is called 'premenstrual dysphoric disorder' or PMDD.",
                Symptoms = "Symptoms include abdominal bloating, fatigue, irritability, depressed mood, insomnia, headaches, rage, altered libido, breast swelling and tenderness, appearance of breast lumps that go away after the period starts. There may also be symptoms such as food cravings, sleep problems, confusion, and forgetfulness.",
                Treatment = "Aspirin, ibuprofen (Advil, Motrin), and other anti-inflammatory pain relievers may help relieve headaches, backaches, cramping, and breast tenderness. If anti-inflammatories are used on a regular basis, follow the label directions and be sure to take them with food. Making lifestyle changes also can help."
            };

            // Key 2, common (RelevantResult false).
            IllnessData sinusitis = new IllnessData()
            {
                Id = 2,
                RelevantResult = false,
                Name = "Acute Sinusitis",
                Description = "Acute sinusitis is an inflammation of the sinuses caused by infection lasting less than 4 weeks. Sinusitis often develops when swelling, inflammation, and mucus from a cold block nasal passages.",
                Symptoms = "Sinusitis symptoms may include sinus pain and tenderness, facial redness and swelling over sinuses, teeth pain, dizziness and poor balance, fatigue, eye pain, sinus congestion and drainage (may include pus and/or bloody mucus), and temporary loss of sense of taste and smell.",
                Treatment = "At the first sign of sinus pain, you may be able to head off an infection by irrigating your sinuses at home using a nasal syringe or neti pot filled with sterile warm salt water. Avoid overusing antihistamines; they may dry your sinuses and cause irritation."
            };

            // Key 3, common.
            IllnessData coldcough = new IllnessData()
            {
                Id = 3,
                RelevantResult = false,
                Name = "Common Cold",
                Description = "The common cold is a short-lived viral infection of the upper respiratory tract, which includes the nose and sinuses, mouth, and throat. Symptoms may include sore throat, stuffy or runny nose, nasal drip, headache, and slight muscle aches. Because more than 200 viruses cause colds, and new ones develop all the time, the body can't build immunity to colds.",
                Symptoms = "Symptoms of a common cold may include throat pain and sensitivity, sneezing, runny or stuffy nose, low-grade fever, headache, muscle aches, cough, and tiredness.",
                Treatment = "Colds usually get better on their own in a few days. Antihistamines, decongestants, pain relievers, drinking plenty of fluids, and breathing in steam may help ease symptoms."
            };

            // Key 4, common. The Description ends with a trailing space.
            IllnessData drugallergy = new IllnessData()
            {
                Id = 4,
                RelevantResult = false,
                Name = "Drug Allergy",
                Description = "A drug allergy is an allergic reaction to a medication. Penicillin, sulfa drugs, barbiturates, aspirin, nonsteroidal and antiseizure medications, and contrast dye materials commonly cause it. Injecting a drug is more likely to cause a reaction than taking it orally. ",
                Symptoms = "Skin rashes, hives, and itchy skin, congestion, and swelling of the lips, tongue or throat; anaphylaxis, a life-threatening reaction, causes swelling and hives, lightheadedness and dizziness, wheezing and trouble breathing, blue skin, sudden drop in blood pressure, loss of consciousness, rapid pulse, and shock.",
                Treatment = "Treatment for a drug allergy includes: stopping the medication; cool compresses; over - the - counter topical medication to relieve itching; inhaled albuterol or epinephrine; Antihistamines; CPR"
            };

            // Key 5, common. Its Treatment, like several others, separates items with semicolons
            // inside one string instead of using a list.
            IllnessData chronicfatiguesyndrome = new IllnessData()
            {
                Id = 5,
                RelevantResult = false,
                Name = "Chronic Fatigue Syndrome",
                Description = "Chronic fatigue syndrome is a long-lasting condition that causes extreme tiredness that doesn't get better with rest. Doctors aren't sure exactly what causes CFS, but they think it might be a virus or inflammation. CFS happens most often in women between the ages of 30 and 50. People who have CFS have extreme exhaustion and can also have trouble concentrating, nonrestful sleep, a sore throat, joint pain without swelling or redness, muscle aches, enlarged lymph nodes, extreme tiredness after exercise, and headaches. ",
                Symptoms = "Symptoms of chronic fatigue may include extreme fatigue, not feeling refreshed after sleep, trouble concentrating, a sore throat, muscle aches, joint pain without swelling or redness, enlarged lymph nodes, extreme tiredness after exercise, and headaches.",
                Treatment = "There is no specific treatment for CFS, but there are treatments to help relieve symptoms. These treatments may include: Cognitive - behavioral therapy; Antidepressant medication; Pain relievers; Anti - anxiety medications; Stress - reduction techniques; Exercise"
            };

            // Key 6, relevant. The variable name differs from the Name text; only the key and Id
            // identify the entry.
            IllnessData bleeding = new IllnessData()
            {
                Id = 6,
                RelevantResult = true,
                Name = "Iron Deficiency Anemia",
                Description = "Anemia occurs when your body has fewer red blood cells than it needs. Red blood cells carry oxygen to body tissues. Your body uses iron to build red blood cells. Low iron levels due to blood loss, not enough iron in the diet, or poor iron absorption commonly causes anemia. Blood loss from menstruation puts women at risk for low iron levels. Intestinal bleeding also commonly causes low iron levels. With treatment, most people recover from anemia in a few months.",
                Symptoms = "Anemia symptoms include fatigue, pale skin and gums, blue color in the whites of the eyes, brittle nails, irritability, dizziness, sore tongue, shortness of breath, unusual food cravings, and headache.",
                Treatment = "Anemia treatment may include: Iron and vitamin supplements; Red blood cell transfusion for severe anemia; Treating the source of blood loss"
            };

            // Key 7, relevant.
            IllnessData concussion = new IllnessData()
            {
                Id = 7,
                RelevantResult = true,
                Name = "Concussion",
                Description = "A concussion is an injury to the brain, usually caused by a blow to the head or an intense jolt. Concussions may cause nausea, confusion, or unconsciousness. For most concussions, rest is the main treatment. The brain needs time to heal. Full recovery can take days, weeks, or months.",
                Symptoms = "Symptoms may include confusion, drowsiness, difficulty thinking, memory loss, headache, unconsciousness, nausea, vomiting, seizures, muscle weakness, difficulty walking, dizziness, vision changes, and one pupil being a different size than the other.",
                Treatment = "Anyone with a possible concussion should see a doctor. After a concussion, your doctor may tell you to take it easy. Don't go back to work or school, play sports, or engage in any strenuous mental or physical activity until your doctor says it's safe. Limit video games and computer time. Avoid alcohol. Take acetaminophen -- not aspirin, ibuprofen, ketoprofen, or naproxen -- for pain. If people with a possible concussion go to sleep, wake them up every two to three hours to make sure they're not getting worse."
            };

            // Key 8, relevant. Symptoms is a comma-separated phrase list, not a sentence.
            IllnessData anxiety = new IllnessData()
            {
                Id = 8,
                RelevantResult = true,
                Name = "Anxiety",
                Description = "Everyone feels anxious sometimes, but generalized anxiety disorder is a condition in which a person has nearly constant anxiety. People with generalized anxiety disorder often feel anxious for no apparent reason. They also may feel tired, restless, irritable, short of breath, have difficulty concentrating or sleeping, or have a racing heartbeat. ",
                Symptoms = "Anxiety, fatigue, irritability, trouble concentrating, racing heartbeat, shortness of breath, difficulty sleeping, restlessness",
                Treatment = "Treatment for generalized anxiety disorder usually includes: Cognitive - behavioral therapy; Medications, including antidepressants and anti - anxiety medications; Support groups"
            };

            // Key 9, common, and the highest key, so valid ids run from 0 to 9.
            IllnessData motionsickness = new IllnessData()
            {
                Id = 9,
                RelevantResult = false,
                Name = "Motion Sickness",
                Description = "Motion sickness is a feeling of queasiness or nausea that occurs for some people when they are moving in a car, bus, boat, or plane. Experts think it results when sensory input about motion from the brain, the eyes, and inner ear conflict. Some people feel better if they keep their eyes focused on the horizon or on stationary objects. A variety of medications help prevent motion sickness.",
                Symptoms = "The primary symptom of motion sickness is nausea. Other symptoms include dizziness, vomiting, sweating, and increased salivation.",
                Treatment = "A variety of medications, both over-the-counter and prescription, can prevent or ease motion sickness."
            };

            // The dictionary is created only after all entries are built, and the Add calls below
            // are the only place keys are assigned. A new entry needs both an IllnessData block
            // and a matching Add here.
            _database = new Dictionary<int, IllnessData>();
            _database.Add(0, bulimia);
            _database.Add(1, PMS);
            _database.Add(2, sinusitis);
            _database.Add(3, coldcough);
            _database.Add(4, drugallergy);
            _database.Add(5, chronicfatiguesyndrome);
            _database.Add(6, bleeding);
            _database.Add(7, concussion);
            _database.Add(8, anxiety);
            _database.Add(9, motionsickness);
        }
    }
}
