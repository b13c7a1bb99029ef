// Stand-in for the native configuration engine (ConfigurationCoreLib.ExtC.dll), which is not available.
// It answers every export that NativeMethods.cs declares with the JSON reply that NativeCallResult.cs
// reads: {"CallStatus":0,"ExceptionType":"","ExceptionMessage":"","ReturnValue":...}.
// The parameters it knows are listed in catalogue.json, built into this library.
#include <nlohmann/json.hpp>

#include <cstdlib>
#include <cstring>
#include <fstream>
#include <map>
#include <mutex>
#include <set>
#include <sstream>
#include <stdexcept>
#include <string>
#include <vector>

using json = nlohmann::ordered_json;

asm(".section .rodata\n"
    ".global stand_in_catalogue\n"
    "stand_in_catalogue:\n"
    ".incbin \"catalogue.json\"\n"
    ".byte 0\n"
    ".previous\n");
extern "C" const char stand_in_catalogue[];

namespace
{
    enum State { Editable = 0, ReadOnly = 1 };

    struct Failure : std::runtime_error
    {
        std::string type;
        Failure(const std::string& exceptionType, const std::string& message)
            : std::runtime_error(message), type(exceptionType) {}
    };

    struct AllowedValue
    {
        int value;
        std::string display;
        int optionCode;
    };

    struct Definition
    {
        std::string id, type, enumType;
        json defaultValue;
        int min = 0, max = 0, step = 1, maxLength = 0, category = 0, state = Editable;
        bool infrastructure = false;
        std::vector<AllowedValue> allowed;
    };

    typedef std::map<std::string, json> Values;

    // Never destroyed: finalizers of the host may still call in while the process exits.
    std::mutex& mutex = *new std::mutex;
    std::string& version = *new std::string;
    std::vector<std::string>& order = *new std::vector<std::string>;
    std::map<std::string, Definition>& catalogue = *new std::map<std::string, Definition>;
    std::map<long long, Values>& configurations = *new std::map<long long, Values>;
    long long nextToken = 1;
    Values& hardware = *new Values;
    std::set<int>& pendingCodes = *new std::set<int>;
    std::set<int>& authorizedCodes = *new std::set<int>;

    int CategoryFlag(const std::string& name)
    {
        static const std::map<std::string, int> flags = {
            {"Server", 16}, {"Channels", 32}, {"Network", 64}, {"Monitoring", 128},
            {"Protocol", 256}, {"Gpi", 512}, {"Operation", 1024}};
        return flags.at(name);
    }

    std::string Replace(std::string text, const std::string& from, const std::string& to)
    {
        for (size_t at = text.find(from); at != std::string::npos; at = text.find(from, at + to.size()))
        {
            text.replace(at, from.size(), to);
        }
        return text;
    }

    void AddDefinition(const json& entry, const std::string& id, const std::string& index)
    {
        Definition d;
        d.id = id;
        d.type = entry["Type"];
        d.enumType = entry.value("EnumType", "");
        d.defaultValue = entry["Default"];
        if (d.defaultValue.is_string())
        {
            d.defaultValue = Replace(d.defaultValue.get<std::string>(), "{n}", index);
        }
        d.min = entry.value("Min", 0);
        d.max = entry.value("Max", 0);
        d.step = entry.value("Step", 1);
        d.maxLength = entry.value("MaxLength", 0);
        d.category = CategoryFlag(entry["Category"]);
        d.state = entry.value("State", 0);
        d.infrastructure = entry.value("Infrastructure", false);
        for (const auto& v : entry.value("Values", json::array()))
        {
            d.allowed.push_back({v[0].get<int>(), v[1].get<std::string>(), v.size() > 2 ? v[2].get<int>() : 0});
        }
        order.push_back(id);
        catalogue[id] = d;
    }

    void LoadCatalogue()
    {
        if (!catalogue.empty())
        {
            return;
        }
        json data = json::parse(stand_in_catalogue);
        version = data["Version"];
        for (const auto& entry : data["Parameters"])
        {
            std::string id = entry["Id"];
            size_t open = id.find('{');
            if (open == std::string::npos)
            {
                AddDefinition(entry, id, "");
                continue;
            }
            // "{first-last}" stands for every index of the range.
            size_t close = id.find('}', open);
            std::string range = id.substr(open + 1, close - open - 1);
            int first = std::stoi(range.substr(0, range.find('-')));
            int last = std::stoi(range.substr(range.find('-') + 1));
            for (int i = first; i <= last; i++)
            {
                AddDefinition(entry, id.substr(0, open) + std::to_string(i) + id.substr(close + 1), std::to_string(i));
            }
        }
    }

    const Definition& Find(const std::string& id)
    {
        auto it = catalogue.find(id);
        if (it == catalogue.end())
        {
            throw Failure("UnkownParameterException", "Unknown parameter: " + id);
        }
        return it->second;
    }

    Values& Configuration(long long token)
    {
        auto it = configurations.find(token);
        if (it == configurations.end())
        {
            throw Failure("InvalidTokenException", "Unknown configuration token: " + std::to_string(token));
        }
        return it->second;
    }

    bool IsAuthorized(const AllowedValue& value)
    {
        return value.optionCode == 0 || authorizedCodes.count(value.optionCode) != 0;
    }

    const AllowedValue* FindAllowed(const Definition& d, int value)
    {
        for (const auto& allowed : d.allowed)
        {
            if (allowed.value == value)
            {
                return &allowed;
            }
        }
        return nullptr;
    }

    // Returns why a value is refused, or an empty text when the value is valid.
    std::string InvalidReason(const Definition& d, const json& value)
    {
        if (d.type == "integer")
        {
            int v = value.get<int>();
            // A maximum below the minimum (IP addresses: 0 to -1) is a range of unsigned values.
            bool inRange = d.max < d.min
                ? (unsigned)v >= (unsigned)d.min && (unsigned)v <= (unsigned)d.max
                : v >= d.min && v <= d.max;
            if (!inRange)
            {
                return "value " + std::to_string(v) + " is out of range [" + std::to_string(d.min) + ", " + std::to_string(d.max) + "]";
            }
        }
        else if (d.type == "enum")
        {
            const AllowedValue* allowed = FindAllowed(d, value.get<int>());
            if (allowed == nullptr)
            {
                return "value " + value.dump() + " is not allowed";
            }
            if (!IsAuthorized(*allowed))
            {
                return "value " + allowed->display + " needs option code " + std::to_string(allowed->optionCode);
            }
        }
        else if (d.type == "string")
        {
            if ((int)value.get<std::string>().size() > d.maxLength)
            {
                return "text is longer than " + std::to_string(d.maxLength) + " characters";
            }
        }
        return "";
    }

    // Reads a value given in JSON; texts (as CfgWeb keeps them) are parsed by the parameter type.
    json Parse(const Definition& d, const json& value)
    {
        try
        {
            if (d.type == "string")
            {
                return value.is_string() ? value : json(value.dump());
            }
            if (d.type == "bool")
            {
                if (value.is_boolean())
                {
                    return value;
                }
                if (value.is_number())
                {
                    return value.get<long long>() != 0;
                }
                std::string text = value.get<std::string>();
                if (text == "1" || text == "true" || text == "True")
                {
                    return true;
                }
                if (text == "0" || text == "false" || text == "False")
                {
                    return false;
                }
                throw std::invalid_argument(text);
            }
            long long number = value.is_string() ? std::stoll(value.get<std::string>())
                : value.is_boolean() ? (value.get<bool>() ? 1 : 0) : value.get<long long>();
            return (int)number;
        }
        catch (const std::exception&)
        {
            throw Failure("DeserializationException", "Invalid value " + value.dump() + " for " + d.id);
        }
    }

    json ParseDocument(const std::string& text)
    {
        json document;
        try
        {
            document = json::parse(text);
        }
        catch (const std::exception& e)
        {
            throw Failure("DeserializationException", std::string("Invalid configuration: ") + e.what());
        }
        if (!document.is_object() || (document.contains("Values") && !document["Values"].is_object()))
        {
            throw Failure("DeserializationException", "Invalid configuration: not a configuration object");
        }
        return document;
    }

    // Puts the values of a configuration document into a configuration. Unknown and read-only
    // parameters are skipped; workflow reads skip infrastructure parameters and keep only the
    // given categories.
    void Apply(Values& target, const std::string& text, bool workflow, int categories)
    {
        json values = ParseDocument(text).value("Values", json::object());
        Values read = target;
        for (const auto& item : values.items())
        {
            auto it = catalogue.find(item.key());
            if (it == catalogue.end() || it->second.state == ReadOnly)
            {
                continue;
            }
            const Definition& d = it->second;
            if (workflow && (d.infrastructure || (d.category & categories) == 0))
            {
                continue;
            }
            read[d.id] = Parse(d, item.value());
        }
        target = read;
    }

    std::string Serialize(const Values& values)
    {
        json document;
        document["Values"] = json::object();
        for (const auto& id : order)
        {
            document["Values"][id] = values.at(id);
        }
        return document.dump();
    }

    std::string UrlEncode(const std::string& text)
    {
        static const char* hex = "0123456789ABCDEF";
        std::string result;
        for (unsigned char c : text)
        {
            if (isalnum(c) || c == '-' || c == '_' || c == '.' || c == '~')
            {
                result += (char)c;
            }
            else
            {
                result += '%';
                result += hex[c >> 4];
                result += hex[c & 15];
            }
        }
        return result;
    }

    std::string FilePath(const char* filename)
    {
        return Replace(filename == nullptr ? "" : filename, "\\", "/");
    }

    std::string ReadFile(const std::string& path)
    {
        std::ifstream file(path);
        if (!file)
        {
            throw Failure("FileAccessException", "Cannot read file: " + path);
        }
        std::stringstream text;
        text << file.rdbuf();
        return text.str();
    }

    void WriteFile(const std::string& path, const std::string& text)
    {
        std::ofstream file(path);
        if (!file || !(file << text))
        {
            throw Failure("FileAccessException", "Cannot write file: " + path);
        }
    }

    Values Defaults()
    {
        Values values;
        for (const auto& id : order)
        {
            values[id] = catalogue[id].defaultValue;
        }
        return values;
    }

    json Update(const std::string& id)
    {
        return {{"UpdatedParameter", id}, {"DependentParameters", json::array()}};
    }

    json Metadata(const Definition& d, const json& value)
    {
        json m;
        m["Type"] = d.type;
        m["State"] = d.state;
        m["Default"] = d.defaultValue;
        m["IsInfrastructure"] = d.infrastructure;
        if (d.type == "integer")
        {
            m["Min"] = d.min;
            m["Max"] = d.max;
            m["Step"] = d.step;
        }
        else if (d.type == "string")
        {
            m["MaxLength"] = d.maxLength;
        }
        else if (d.type == "bool")
        {
            m["TrueAllowed"] = true;
            m["FalseAllowed"] = true;
        }
        else
        {
            const AllowedValue* current = FindAllowed(d, value.get<int>());
            m["EnumType"] = d.enumType;
            m["Display"] = current != nullptr ? current->display : value.dump();
            m["AllowedValues"] = json::array();
            for (const auto& allowed : d.allowed)
            {
                if (IsAuthorized(allowed))
                {
                    m["AllowedValues"].push_back({{"Value", allowed.value}, {"Display", allowed.display}});
                }
            }
        }
        return m;
    }

    char* Reply(const json& reply)
    {
        return strdup(reply.dump().c_str());
    }

    // Runs one call under the lock and builds its reply; a Failure becomes a non-zero status.
    template <typename Action>
    char* Call(Action action)
    {
        json reply = {{"CallStatus", 0}, {"ExceptionType", ""}, {"ExceptionMessage", ""}};
        try
        {
            std::lock_guard<std::mutex> lock(mutex);
            LoadCatalogue();
            action(reply);
        }
        catch (const Failure& e)
        {
            reply["CallStatus"] = 1;
            reply["ExceptionType"] = e.type;
            reply["ExceptionMessage"] = e.what();
        }
        catch (const std::exception& e)
        {
            reply["CallStatus"] = 1;
            reply["ExceptionType"] = "ConfigurationException";
            reply["ExceptionMessage"] = e.what();
        }
        return Reply(reply);
    }

    const Definition& Typed(const char* id, std::initializer_list<const char*> types)
    {
        const Definition& d = Find(id == nullptr ? "" : id);
        for (const char* type : types)
        {
            if (d.type == type)
            {
                return d;
            }
        }
        throw Failure("InvalidParameterTypeException", d.id + " is of type " + d.type);
    }

    void Set(long long token, const Definition& d, const json& value, json& reply)
    {
        Values& values = Configuration(token);
        if (d.state == ReadOnly)
        {
            throw Failure("InvalidConfigurationException", d.id + " is read-only");
        }
        std::string reason = InvalidReason(d, value);
        if (!reason.empty())
        {
            throw Failure("InvalidConfigurationException", "Invalid value for " + d.id + ": " + reason);
        }
        values[d.id] = value;
        reply["ReturnValue"] = Update(d.id);
    }
}

extern "C"
{
    char* GetConfigVersion()
    {
        return Call([](json& reply) { reply["ReturnValue"] = version; });
    }

    char* CreateConfiguration()
    {
        return Call([](json& reply) {
            configurations[nextToken] = Defaults();
            reply["ReturnValue"] = nextToken++;
        });
    }

    char* DeleteConfiguration(long long token)
    {
        return Call([=](json&) {
            Configuration(token);
            configurations.erase(token);
        });
    }

    char* CreateHardware(const char* filename, const char* serializedHardware)
    {
        return Call([=](json&) {
            std::string path = FilePath(filename);
            if (serializedHardware != nullptr && *serializedHardware != '\0')
            {
                WriteFile(path, serializedHardware);
            }
            json document;
            try
            {
                document = json::parse(ReadFile(path));
            }
            catch (const nlohmann::json::exception& e)
            {
                throw Failure("DeserializationException", std::string("Invalid hardware: ") + e.what());
            }
            Values read;
            for (const auto& item : document.items())
            {
                auto it = catalogue.find(item.key());
                if (it != catalogue.end())
                {
                    read[item.key()] = Parse(it->second, item.value());
                }
            }
            hardware = read;
        });
    }

    char* InitializeHardware(long long token)
    {
        return Call([=](json&) {
            Values& values = Configuration(token);
            for (const auto& item : hardware)
            {
                values[item.first] = item.second;
            }
        });
    }

    char* LoadConfiguration(long long token, const char* filename)
    {
        return Call([=](json&) { Apply(Configuration(token), ReadFile(FilePath(filename)), false, 0); });
    }

    char* LoadWorkflowConfiguration(long long token, const char* filename)
    {
        return Call([=](json&) { Apply(Configuration(token), ReadFile(FilePath(filename)), true, ~0); });
    }

    char* SaveConfiguration(long long token, const char* filename)
    {
        return Call([=](json&) { WriteFile(FilePath(filename), Serialize(Configuration(token))); });
    }

    char* SerializeConfigToJson(long long token)
    {
        return Call([=](json& reply) { reply["ReturnValue"] = Serialize(Configuration(token)); });
    }

    char* DeserializeConfigFromJson(long long token, const char* serializedConfig, int)
    {
        return Call([=](json&) { Apply(Configuration(token), serializedConfig == nullptr ? "" : serializedConfig, false, 0); });
    }

    char* DeserializeWorkflowConfigurationFromJson(long long token, const char* serializedConfig, int, int categories)
    {
        return Call([=](json&) { Apply(Configuration(token), serializedConfig == nullptr ? "" : serializedConfig, true, categories); });
    }

    char* SerializeUserParametersToHttpParameters(long long token)
    {
        return Call([=](json& reply) {
            const Values& values = Configuration(token);
            std::string parameters;
            for (const auto& id : order)
            {
                const Definition& d = catalogue[id];
                if (d.state == ReadOnly)
                {
                    continue;
                }
                const json& value = values.at(id);
                std::string text = value.is_string() ? value.get<std::string>()
                    : value.is_boolean() ? (value.get<bool>() ? "1" : "0") : value.dump();
                parameters += (parameters.empty() ? "" : "&") + UrlEncode(id) + "=" + UrlEncode(text);
            }
            reply["ReturnValue"] = parameters;
        });
    }

    char* CopyConfiguration(long long fromToken, long long toToken)
    {
        return Call([=](json&) {
            const Values& from = Configuration(fromToken);
            Configuration(toToken) = from;
        });
    }

    char* Equals(long long token1, long long token2)
    {
        return Call([=](json& reply) { reply["ReturnValue"] = Configuration(token1) == Configuration(token2); });
    }

    char* GetIntegerParameterValue(long long token, const char* parameterID)
    {
        return Call([=](json& reply) {
            const Definition& d = Typed(parameterID, {"integer", "enum", "bool"});
            const json& value = Configuration(token).at(d.id);
            reply["ReturnValue"] = value.is_boolean() ? (value.get<bool>() ? 1 : 0) : value.get<int>();
        });
    }

    char* GetBooleanParameterValue(long long token, const char* parameterID)
    {
        return Call([=](json& reply) { reply["ReturnValue"] = Configuration(token).at(Typed(parameterID, {"bool"}).id); });
    }

    char* GetStringParameterValue(long long token, const char* parameterID)
    {
        return Call([=](json& reply) { reply["ReturnValue"] = Configuration(token).at(Typed(parameterID, {"string"}).id); });
    }

    char* SetBooleanParameterValue(long long token, const char* parameterID, int value)
    {
        return Call([=](json& reply) { Set(token, Typed(parameterID, {"bool"}), value != 0, reply); });
    }

    char* SetIntegerParameterValue(long long token, const char* parameterID, int value)
    {
        return Call([=](json& reply) { Set(token, Typed(parameterID, {"integer", "enum"}), value, reply); });
    }

    char* SetStringParameterValue(long long token, const char* parameterID, const char* value)
    {
        return Call([=](json& reply) { Set(token, Typed(parameterID, {"string"}), value == nullptr ? "" : value, reply); });
    }

    char* GetParameterMetadata(long long token, const char* parameterID)
    {
        return Call([=](json& reply) {
            const Definition& d = Find(parameterID == nullptr ? "" : parameterID);
            const json& value = Configuration(token).at(d.id);
            reply["ReturnValue"] = {{"UriSubPath", d.id}, {"Value", value}, {"Metadata", Metadata(d, value)}};
        });
    }

    char* CheckConfiguration(long long token)
    {
        return Call([=](json& reply) {
            const Values& values = Configuration(token);
            json invalid = json::array();
            std::string message;
            for (const auto& id : order)
            {
                std::string reason = InvalidReason(catalogue[id], values.at(id));
                if (!reason.empty())
                {
                    invalid.push_back(id);
                    message += (message.empty() ? "" : "\n") + id + ": " + reason;
                }
            }
            reply["ReturnValue"] = invalid.dump();
            if (!invalid.empty())
            {
                reply["CallStatus"] = 1;
                reply["ExceptionType"] = "InvalidConfigurationException";
                reply["ExceptionMessage"] = "Invalid configuration:\n" + message;
            }
        });
    }

    char* CreateEmptyOptionCodes()
    {
        return Call([](json&) { pendingCodes.clear(); });
    }

    char* AddOptionCode(int code)
    {
        return Call([=](json&) { pendingCodes.insert(code); });
    }

    char* CommitAuthorizations()
    {
        return Call([](json&) { authorizedCodes = pendingCodes; });
    }
}
