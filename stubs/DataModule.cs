// Stand-in for the host application's data module (LANNOLOR.Amelia.DataModule.Interface): the
// project tables, scenarios and undo/redo that the run commands read, kept in memory. Its licence
// check always refuses.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.DataType;

namespace LANNOLOR.Amelia.DataModule.Interface.DataType
{
    public enum MUSimulationOption
    {
        NotSpecified = 0,
        HD = 1,
        RR = 2,
        HDRR = 3,
        RunHD = HD,
        RunRR = RR,
        RunHDRR = HDRR
    }

    /// <summary>A table of the project database.</summary>
    public interface IDataTable
    {
        /// <summary>Maps each MUID of the rows matching <paramref name="where"/> to its field value.</summary>
        Dictionary<string, string> GetMuidStringFieldsWhereOrder(string field, string where, string order, bool ascending);
    }

    public interface IMConfigurationTable : IDataTable
    {
        MUSimulationOption GetRunSimOption();
        void RunHD();
        void RunRR();
        void RunHDRR();
    }

    public interface IMSMHDProjectTable : IDataTable
    {
        string GetResultFilePath(string projectFolder);
        void DisableLTSJobListGeneration();
    }

    public interface IMSMRRProjectTable : IDataTable
    {
        string GetResultFilePath(string projectFolder);
    }

    public interface IScenario
    {
        int Id { get; }
        string Name { get; }
    }
}

namespace LANNOLOR.Amelia.DataModule.Interface.Services
{
    public interface IDataTableContainer
    {
        bool HaveLicense { get; }
        IDataTable this[string tableName] { get; }
        DataSource DataSource { get; }
        UndoRedoManager UndoRedoManager { get; }
    }

    /// <summary>The in-memory data of one project.</summary>
    public class DataTableContainer : IDataTableContainer
    {
        private readonly Dictionary<string, IDataTable> _tables = new Dictionary<string, IDataTable>();

        public DataTableContainer()
        {
            DataSource = new DataSource();
            UndoRedoManager = new UndoRedoManager();
            _tables["m_Configuration"] = new ConfigurationTable();
            _tables["msm_HDProject"] = new ProjectTable();
            _tables["msm_RRProject"] = new ProjectTable();
        }

        /// <summary>The licence check: the stand-in has no licence to give.</summary>
        public bool HaveLicense
        {
            get { return false; }
        }

        public IDataTable this[string tableName]
        {
            get { return _tables[tableName]; }
        }

        public DataSource DataSource { get; private set; }
        public UndoRedoManager UndoRedoManager { get; private set; }
    }

    public class DataSource
    {
        public DataSource()
        {
            ScenarioManager = new ScenarioManager();
        }

        public ScenarioManager ScenarioManager { get; private set; }
    }

    public class ScenarioManager
    {
        private readonly List<Scenario> _scenarios = new List<Scenario>();

        public IScenario ActiveScenario { get; private set; }

        /// <summary>Adds a scenario; the first one added is active.</summary>
        public IScenario Add(string name)
        {
            var scenario = new Scenario { Id = _scenarios.Count + 1, Name = name };
            _scenarios.Add(scenario);
            if (ActiveScenario == null)
                ActiveScenario = scenario;
            return scenario;
        }

        public IScenario FindScenarioByName(string name)
        {
            return _scenarios.FirstOrDefault(s => s.Name == name);
        }

        public void ActivateScenario(int id)
        {
            ActiveScenario = _scenarios.First(s => s.Id == id);
        }

        private class Scenario : IScenario
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
    }

    public class UndoRedoManager
    {
        public int UndoCount { get; set; }
        public int RedoCount { get; set; }

        public void ClearUndoRedoBuffer()
        {
            UndoCount = 0;
            RedoCount = 0;
        }
    }

    /// <summary>A project table of rows MUID, ScenarioID, ActiveProject and ResultFile.</summary>
    public class ProjectTable : IMSMHDProjectTable, IMSMRRProjectTable
    {
        public ProjectTable()
        {
            Rows = new DataTable();
            Rows.Columns.Add("MUID", typeof(string));
            Rows.Columns.Add("ScenarioID", typeof(string));
            Rows.Columns.Add("ActiveProject", typeof(int));
            Rows.Columns.Add("ResultFile", typeof(string));
            LTSJobListGeneration = true;
        }

        public DataTable Rows { get; private set; }
        public bool LTSJobListGeneration { get; private set; }

        public Dictionary<string, string> GetMuidStringFieldsWhereOrder(string field, string where, string order, bool ascending)
        {
            return Rows.Select(where, order).ToDictionary(row => (string)row["MUID"], row => row[field] as string);
        }

        /// <summary>The result file of the active row, in the project's folder.</summary>
        public string GetResultFilePath(string projectFolder)
        {
            DataRow active = Rows.Select("ActiveProject = 1").FirstOrDefault();
            return active == null ? null : Path.Combine(projectFolder, (string)active["ResultFile"]);
        }

        public void DisableLTSJobListGeneration()
        {
            LTSJobListGeneration = false;
        }
    }

    /// <summary>The configuration table: it holds the run option that the last run chose.</summary>
    public class ConfigurationTable : IMConfigurationTable
    {
        private MUSimulationOption _runSimOption = MUSimulationOption.NotSpecified;

        public Dictionary<string, string> GetMuidStringFieldsWhereOrder(string field, string where, string order, bool ascending)
        {
            return new Dictionary<string, string>();
        }

        public MUSimulationOption GetRunSimOption()
        {
            return _runSimOption;
        }

        public void RunHD()
        {
            _runSimOption = MUSimulationOption.HD;
        }

        public void RunRR()
        {
            _runSimOption = MUSimulationOption.RR;
        }

        public void RunHDRR()
        {
            _runSimOption = MUSimulationOption.HDRR;
        }
    }
}
