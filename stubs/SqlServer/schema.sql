-- Part of the SQL Server stand-in: the tables, procedures and functions that the programs call, written
-- for PostgreSQL in their plainest working form. A procedure is a function of the same name in schema
-- dbo whose arguments carry the names of its T-SQL parameters; an argument that a caller may leave out
-- has a default. Load it into the database that the connection string names (Initial Catalog).

CREATE SCHEMA IF NOT EXISTS dbo;

-- The traffic database of TrafficProcessor (traffic_db).

CREATE TABLE IF NOT EXISTS dbo.Devices (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntDevID text NOT NULL UNIQUE,
    IntZoneID text,
    CamGeoPos text
);

CREATE TABLE IF NOT EXISTS dbo.RoadZones (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntZoneID text NOT NULL UNIQUE,
    ZoneDescr text
);

CREATE TABLE IF NOT EXISTS dbo.ZoneLanes (
    ID uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    IntLaneID text NOT NULL UNIQUE,
    RoadZoneID uuid REFERENCES dbo.RoadZones (ID),
    LaneName text
);

CREATE TABLE IF NOT EXISTS dbo.LaneToDevice (
    DeviceID uuid NOT NULL REFERENCES dbo.Devices (ID),
    LaneID uuid NOT NULL REFERENCES dbo.ZoneLanes (ID),
    PRIMARY KEY (DeviceID, LaneID)
);

CREATE TABLE IF NOT EXISTS dbo.TrafficData (
    DataID uuid PRIMARY KEY,
    DeviceID uuid NOT NULL REFERENCES dbo.Devices (ID),
    LaneID uuid NOT NULL REFERENCES dbo.ZoneLanes (ID),
    DataTime timestamp NOT NULL,
    DataPeriod integer NOT NULL,
    AvSpeed double precision,
    VehicleQty double precision,
    Dencity double precision,
    Occupancy double precision,
    VehicleTypesData xml
);

CREATE TABLE IF NOT EXISTS dbo.RoadEventTypes (
    ID uuid PRIMARY KEY,
    Descr text
);

CREATE TABLE IF NOT EXISTS dbo.RoadEvents (
    ID uuid PRIMARY KEY,
    EventTime timestamp NOT NULL,
    TypeID uuid NOT NULL REFERENCES dbo.RoadEventTypes (ID),
    LaneID uuid REFERENCES dbo.ZoneLanes (ID),
    ZoneID uuid REFERENCES dbo.RoadZones (ID),
    VenNum text,
    ImgPath text,
    VideoPath text
);

CREATE OR REPLACE FUNCTION dbo.fGetDeviceID(IntDevID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.Devices WHERE Devices.IntDevID = fGetDeviceID.IntDevID $$;

CREATE OR REPLACE FUNCTION dbo.fGetZoneLaneID(IntLaneID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.ZoneLanes WHERE ZoneLanes.IntLaneID = fGetZoneLaneID.IntLaneID $$;

CREATE OR REPLACE FUNCTION dbo.fGetRoadZoneID(IntZoneID text) RETURNS uuid
    LANGUAGE sql STABLE AS $$ SELECT ID FROM dbo.RoadZones WHERE RoadZones.IntZoneID = fGetRoadZoneID.IntZoneID $$;

CREATE OR REPLACE FUNCTION dbo.spSetDevice(IntDevID text, IntZoneID text, CamGeoPos text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.Devices (IntDevID, IntZoneID, CamGeoPos) VALUES (spSetDevice.IntDevID, spSetDevice.IntZoneID, spSetDevice.CamGeoPos)
    ON CONFLICT (IntDevID) DO UPDATE SET IntZoneID = EXCLUDED.IntZoneID, CamGeoPos = EXCLUDED.CamGeoPos $$;

CREATE OR REPLACE FUNCTION dbo.spSetZoneLane(IntLaneID text, IntZoneID text, ZoneDescr text DEFAULT NULL, LaneName text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadZones (IntZoneID, ZoneDescr) VALUES (spSetZoneLane.IntZoneID, spSetZoneLane.ZoneDescr)
    ON CONFLICT (IntZoneID) DO UPDATE SET ZoneDescr = EXCLUDED.ZoneDescr;
    INSERT INTO dbo.ZoneLanes (IntLaneID, RoadZoneID, LaneName)
    VALUES (spSetZoneLane.IntLaneID, dbo.fGetRoadZoneID(spSetZoneLane.IntZoneID), spSetZoneLane.LaneName)
    ON CONFLICT (IntLaneID) DO UPDATE SET RoadZoneID = EXCLUDED.RoadZoneID, LaneName = EXCLUDED.LaneName $$;

CREATE OR REPLACE FUNCTION dbo.spSetLaneToDevice(IntDevID text, IntLaneID text) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.LaneToDevice (DeviceID, LaneID)
    VALUES (dbo.fGetDeviceID(spSetLaneToDevice.IntDevID), dbo.fGetZoneLaneID(spSetLaneToDevice.IntLaneID))
    ON CONFLICT DO NOTHING $$;

CREATE OR REPLACE FUNCTION dbo.spRoadEventType_INS(ID uuid, "desc" text) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadEventTypes (ID, Descr) VALUES (spRoadEventType_INS.ID, spRoadEventType_INS."desc")
    ON CONFLICT (ID) DO NOTHING $$;

CREATE OR REPLACE FUNCTION dbo.spSetTrafficData(DataID uuid, DeviceID uuid, LaneID uuid, DataTime timestamp, DataPeriod integer,
    AvSpeed double precision, VehicleQty double precision, Dencity double precision, Occupancy double precision,
    VehicleTypesData xml DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.TrafficData (DataID, DeviceID, LaneID, DataTime, DataPeriod, AvSpeed, VehicleQty, Dencity, Occupancy, VehicleTypesData)
    VALUES (spSetTrafficData.DataID, spSetTrafficData.DeviceID, spSetTrafficData.LaneID, spSetTrafficData.DataTime,
            spSetTrafficData.DataPeriod, spSetTrafficData.AvSpeed, spSetTrafficData.VehicleQty, spSetTrafficData.Dencity,
            spSetTrafficData.Occupancy, spSetTrafficData.VehicleTypesData) $$;

CREATE OR REPLACE FUNCTION dbo.spSetRoadEvent(ID uuid, EventTime timestamp, TypeID uuid, LaneID uuid DEFAULT NULL, ZoneID uuid DEFAULT NULL,
    VenNum text DEFAULT NULL, ImgPath text DEFAULT NULL, VideoPath text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.RoadEvents (ID, EventTime, TypeID, LaneID, ZoneID, VenNum, ImgPath, VideoPath)
    VALUES (spSetRoadEvent.ID, spSetRoadEvent.EventTime, spSetRoadEvent.TypeID, spSetRoadEvent.LaneID, spSetRoadEvent.ZoneID,
            spSetRoadEvent.VenNum, spSetRoadEvent.ImgPath, spSetRoadEvent.VideoPath) $$;

-- The plate lists of Lprdb (connection string lprdb): the store behind its REST API, which an LPRDB
-- object set up as the internal database also looks plates up in.

CREATE TABLE IF NOT EXISTS dbo.LprdbPlates (
    id uuid NOT NULL,
    db_id uuid NOT NULL,
    plate text NOT NULL,
    is_active integer NOT NULL DEFAULT 1,
    create_date timestamp NOT NULL,
    finish_date timestamp NOT NULL,
    comment text,
    user_name text,
    deleted integer NOT NULL DEFAULT 0,
    rights text,
    server_name text,
    revisions text,
    PRIMARY KEY (db_id, id)
);

-- An external plate list that an LPRDB object can be set up to search, with a small data set.

CREATE TABLE IF NOT EXISTS dbo.WantedPlates (
    plate text PRIMARY KEY,
    owner text,
    reason text
);

INSERT INTO dbo.WantedPlates (plate, owner, reason) VALUES
    ('A123BC77', 'Ivanov', 'stolen'),
    ('B456OP99', 'Petrov', 'unpaid fines'),
    ('K%77', NULL, 'pattern: K, any, 77'),
    ('M777MM50', 'Sidorov', 'wanted')
ON CONFLICT (plate) DO NOTHING;

-- The plate database that VehiclePlateSearch searches (each detector's connection string), with a
-- small data set: two detectors and cameras, seven plates and 24 more at gate 2 (more than a page),
-- three alarms.

CREATE TABLE IF NOT EXISTS dbo.detectors (
    detector_id uuid PRIMARY KEY,
    detector_external_id text,
    name text NOT NULL,
    address text,
    detector_type_id integer NOT NULL DEFAULT 1,
    detector_type text NOT NULL DEFAULT 'ULPR',
    state integer NOT NULL DEFAULT 1,
    remove_date timestamp,
    settings text
);

CREATE TABLE IF NOT EXISTS dbo.cameras (
    camera_id uuid PRIMARY KEY,
    camera_name text NOT NULL,
    camera_external_id text,
    camera_ip text,
    detector_id uuid REFERENCES dbo.detectors (detector_id),
    access_point text,
    state integer NOT NULL DEFAULT 1,
    remove_date timestamp
);

CREATE TABLE IF NOT EXISTS dbo.countries (id integer PRIMARY KEY, alpha_3_code text NOT NULL);

CREATE TABLE IF NOT EXISTS dbo.plate_colors (color_id uuid PRIMARY KEY, basic integer NOT NULL, extra integer NOT NULL);

CREATE TABLE IF NOT EXISTS dbo.ext_dbs (
    db_id uuid PRIMARY KEY,
    db_name text NOT NULL,
    state integer NOT NULL DEFAULT 1,
    remove_date timestamp
);

CREATE TABLE IF NOT EXISTS dbo.users (user_id uuid PRIMARY KEY, user_name text NOT NULL, auth_data text);

CREATE TABLE IF NOT EXISTS dbo.frames (
    frame_id uuid PRIMARY KEY,
    time timestamp NOT NULL,
    frame bytea,
    preview_frame bytea,
    frame_secondary bytea
);

CREATE TABLE IF NOT EXISTS dbo.plate_numbers (
    id uuid PRIMARY KEY,
    frame_id uuid NOT NULL REFERENCES dbo.frames (frame_id),
    detector_id uuid REFERENCES dbo.detectors (detector_id),
    camera_id uuid REFERENCES dbo.cameras (camera_id),
    text text NOT NULL,
    region text,
    region_text text,
    number_type text,
    country_id integer REFERENCES dbo.countries (id),
    color_id uuid REFERENCES dbo.plate_colors (color_id),
    speed integer,
    plate_direction integer,
    plate_image bytea,
    validity integer,
    vehicle_type text,
    vehicle_color text,
    vehicle_brand text,
    vehicle_model text,
    category_adr_class text,
    category_adr_meaning text,
    plate_left integer,
    plate_top integer,
    plate_right integer,
    plate_bottom integer,
    comment text
);

CREATE TABLE IF NOT EXISTS dbo.detection_events (
    id uuid PRIMARY KEY,
    plate_id uuid NOT NULL REFERENCES dbo.plate_numbers (id),
    event_type_id integer NOT NULL,
    valid_speed integer,
    speed_over integer,
    is_processed integer NOT NULL DEFAULT 0,
    processing_time timestamp,
    processing_period integer,
    db_id uuid REFERENCES dbo.ext_dbs (db_id),
    db_info text,
    red_light_on_period integer,
    red_light_on_time timestamp,
    operator_id uuid REFERENCES dbo.users (user_id),
    marked_operator_id uuid REFERENCES dbo.users (user_id),
    comment text
);

CREATE TABLE IF NOT EXISTS dbo.user_actions (
    id serial PRIMARY KEY,
    action_time timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'),
    user_name text,
    action text NOT NULL,
    query text,
    host text
);

-- One row a plate detection, its columns named as the search names its fields ("table.column").
CREATE OR REPLACE VIEW dbo.plate_search AS
SELECT p.id AS "plate_numbers.id", e.id AS "detection_events.id", d.detector_id AS "detectors.detector_id",
       c.camera_id AS "cameras.camera_id", f.time AS "frames.time", f.frame AS "frames.frame",
       f.preview_frame AS "frames.preview_frame", f.frame_secondary AS "framessecondary.frame",
       p.text AS "numbers.text", p.region AS "numbers.region", p.region_text AS "numbers.region_text",
       p.number_type AS "numbers.number_type", co.alpha_3_code AS "countries.alpha_3_code",
       p.country_id AS "plates.country_id", p.color_id AS "plates.color_id",
       d.detector_external_id AS "detectors.detector_external_id", d.name AS "detectors.name",
       d.address AS "detectors.address", d.settings AS "detector_settings.settings",
       c.camera_name AS "cameras.camera_name", c.camera_external_id AS "cameras.camera_external_id",
       p.speed AS "plate_numbers.speed", p.plate_direction AS "plate_numbers.plate_direction",
       p.plate_image AS "plate_numbers.plate_image", p.validity AS "plate_numbers.validity",
       p.vehicle_type AS "plate_numbers.vehicle_type", p.vehicle_color AS "plate_numbers.vehicle_color",
       p.vehicle_brand AS "plate_numbers.vehicle_brand", p.vehicle_model AS "plate_numbers.vehicle_model",
       p.category_adr_class AS "plate_numbers.category_adr_class", p.category_adr_meaning AS "plate_numbers.category_adr_meaning",
       p.plate_left AS "plate_numbers.plate_left", p.plate_top AS "plate_numbers.plate_top",
       p.plate_right AS "plate_numbers.plate_right", p.plate_bottom AS "plate_numbers.plate_bottom",
       e.valid_speed AS "detection_events.valid_speed", e.speed_over AS "detection_events.speed_over",
       e.is_processed AS "detection_events.is_processed", e.processing_time AS "detection_events.processing_time",
       e.processing_period AS "detection_events.processing_period", e.db_info AS "detection_events.db_info",
       e.red_light_on_period AS "detection_events.red_light_on_period", e.red_light_on_time AS "detection_events.red_light_on_time",
       e.event_type_id AS "event_types.event_type_id", x.db_id AS "ext_dbs.db_id", x.db_name AS "ext_dbs.db_name",
       p.comment AS "comments.comment", e.comment AS "catch_db.comment",
       op.user_id AS "detection_events_operator.user_id", op.user_name AS "detection_events_operator.user_name",
       mo.user_id AS "detection_events_marked_operator.user_id", mo.user_name AS "detection_events_marked_operator.user_name"
FROM dbo.plate_numbers p
JOIN dbo.frames f ON f.frame_id = p.frame_id
LEFT JOIN dbo.detection_events e ON e.plate_id = p.id
LEFT JOIN dbo.detectors d ON d.detector_id = p.detector_id
LEFT JOIN dbo.cameras c ON c.camera_id = p.camera_id
LEFT JOIN dbo.countries co ON co.id = p.country_id
LEFT JOIN dbo.ext_dbs x ON x.db_id = e.db_id
LEFT JOIN dbo.users op ON op.user_id = e.operator_id
LEFT JOIN dbo.users mo ON mo.user_id = e.marked_operator_id;

-- A search's query XML as a document, without its XML declaration (which names UTF-16).
CREATE OR REPLACE FUNCTION dbo.query_doc(query text) RETURNS xml
    LANGUAGE sql IMMUTABLE AS $$ SELECT xmlparse(document regexp_replace(query, '^\s*<\?xml[^>]*\?>', '')) $$;

-- The WHERE clause of a search's query XML (<ROOT><Filter Fld Oper><Cond Val/></Filter></ROOT>): the
-- Conds of a Filter joined by its Oper (OR when it has none), the Filters joined by AND. A Val is a
-- condition (=N'A1', LIKE '%1%', BETWEEN x AND y, IS NULL) or a bare value, which is compared for
-- equality; NULL stands for IS NULL. Filters on the row keys (plate_numbers.id, detection_events.id)
-- name rows one way or the other, so they are joined by OR.
CREATE OR REPLACE FUNCTION dbo.filter_sql(query text) RETURNS text
    LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE
    doc xml := dbo.query_doc(query);
    filter xml;
    val xml;
    conds text[];
    clauses text[] := ARRAY['TRUE'];
    keys text[] := ARRAY[]::text[];
    fld text;
    cond text;
    oper text;
BEGIN
    FOREACH filter IN ARRAY xpath('/ROOT/Filter', doc) LOOP
        conds := ARRAY[]::text[];
        fld := (xpath('/Filter/@Fld', filter))[1]::text;
        FOREACH val IN ARRAY xpath('/Filter/Cond/@Val', filter) LOOP
            cond := trim(replace(replace(replace(replace(replace(val::text, '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', ''''), '&amp;', '&'));
            cond := regexp_replace(cond, '(^|[^A-Za-z0-9_''])N''', '\1''', 'g');
            IF upper(cond) = 'NULL' THEN
                cond := 'IS NULL';
            ELSIF cond ~* '^(=|<|>|IS\s|LIKE\s|BETWEEN\s|NOT\s)' THEN
                cond := regexp_replace(cond, '^(=|<>|<=|>=|<|>)\s*(-?[0-9]+(\.[0-9]+)?)$', '\1 ''\2''');
            ELSE
                cond := '= ' || quote_literal(cond);
            END IF;
            conds := conds || ('(' || quote_ident(fld) || ' ' || cond || ')');
        END LOOP;
        oper := upper(trim(coalesce((xpath('/Filter/@Oper', filter))[1]::text, '')));
        IF array_length(conds, 1) > 0 AND fld IN ('plate_numbers.id', 'detection_events.id') THEN
            keys := keys || ('(' || array_to_string(conds, ' OR ') || ')');
        ELSIF array_length(conds, 1) > 0 THEN
            clauses := clauses || ('(' || array_to_string(conds, CASE WHEN oper = 'AND' THEN ' AND ' ELSE ' OR ' END) || ')');
        END IF;
    END LOOP;
    IF array_length(keys, 1) > 0 THEN
        clauses := clauses || ('(' || array_to_string(keys, ' OR ') || ')');
    END IF;
    RETURN array_to_string(clauses, ' AND ');
END $$;

-- The search of plates (query_type 1) or alarms (2): the detections that the filter keeps; with
-- is_not_alarm, those without an alarm. Its rows hold the fields that the query's Select names (all
-- of them when it names none), so they come in a cursor.
DROP FUNCTION IF EXISTS dbo.spSearchByFilter(integer, text, integer, integer);
CREATE FUNCTION dbo.spSearchByFilter(query_type integer, query text, delta integer DEFAULT 0, is_not_alarm integer DEFAULT 0)
    RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE
    result refcursor;
    fields text := (SELECT string_agg(quote_ident(name::text), ', ') FROM unnest(xpath('/ROOT/Select/Fld/@Name', dbo.query_doc(query))) AS name);
BEGIN
    OPEN result FOR EXECUTE 'SELECT ' || coalesce(fields, '*') || ' FROM dbo.plate_search WHERE ' || dbo.filter_sql(query)
        || CASE WHEN query_type = 2 THEN ' AND "detection_events.id" IS NOT NULL' ELSE '' END
        || CASE WHEN is_not_alarm <> 0 THEN ' AND "detection_events.id" IS NULL' ELSE '' END;
    RETURN result;
END $$;

-- The contacts of the plates that the filter keeps: the other plates seen by the same detector within
-- delta seconds of them, how often, and one of their detections (frame_id).
CREATE OR REPLACE FUNCTION dbo.spSearchContactsByFilter(query_type integer, query text, delta integer DEFAULT 0, is_not_alarm integer DEFAULT 0)
    RETURNS TABLE (numbers_text text, count integer, frame_id uuid) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE 'SELECT o."numbers.text", count(*)::integer, (array_agg(o."plate_numbers.id"))[1]
        FROM (SELECT * FROM dbo.plate_search WHERE ' || dbo.filter_sql(query) || ') t
        JOIN dbo.plate_search o ON o."detectors.detector_id" = t."detectors.detector_id"
         AND o."numbers.text" <> t."numbers.text"
         AND abs(extract(epoch FROM o."frames.time" - t."frames.time")) <= $1
        GROUP BY o."numbers.text"' USING delta;
END $$;

CREATE OR REPLACE FUNCTION dbo.spInsertUserAction(action text, user_name text, query text DEFAULT NULL, host text DEFAULT NULL) RETURNS void
    LANGUAGE sql AS $$
    INSERT INTO dbo.user_actions (user_name, action, query, host)
    VALUES (spInsertUserAction.user_name, spInsertUserAction.action, spInsertUserAction.query, spInsertUserAction.host) $$;

CREATE OR REPLACE FUNCTION dbo.spGetCamera(detector_id text, dst text)
    RETURNS TABLE (camera_id text, camera_ip text, an text) LANGUAGE sql STABLE AS $$
    SELECT c.camera_external_id, c.camera_ip, c.access_point FROM dbo.cameras c
    WHERE c.detector_id::text = lower(trim(BOTH '{}' FROM spGetCamera.detector_id)) ORDER BY c.camera_name LIMIT 1 $$;

CREATE OR REPLACE FUNCTION dbo.spDetectorsLst() RETURNS TABLE (state integer, detector_id uuid, name text, detector_type_id integer, detector_type text, remove_date timestamp)
    LANGUAGE sql STABLE AS $$ SELECT state, detector_id, name, detector_type_id, detector_type, remove_date FROM dbo.detectors ORDER BY name $$;
CREATE OR REPLACE FUNCTION dbo.spExtDBsLst() RETURNS TABLE (state integer, db_id uuid, db_name text, remove_date timestamp)
    LANGUAGE sql STABLE AS $$ SELECT state, db_id, db_name, remove_date FROM dbo.ext_dbs ORDER BY db_name $$;
CREATE OR REPLACE FUNCTION dbo.spCountriesLst() RETURNS TABLE (alpha_3_code text, id integer)
    LANGUAGE sql STABLE AS $$ SELECT alpha_3_code, id FROM dbo.countries ORDER BY alpha_3_code $$;
CREATE OR REPLACE FUNCTION dbo.spGetNumberRegionsLst() RETURNS TABLE (region text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT region FROM dbo.plate_numbers WHERE region IS NOT NULL ORDER BY region $$;
CREATE OR REPLACE FUNCTION dbo.spUsersLst() RETURNS TABLE (user_id uuid, user_name text, auth_data text)
    LANGUAGE sql STABLE AS $$ SELECT user_id, user_name, auth_data FROM dbo.users ORDER BY user_name $$;
CREATE OR REPLACE FUNCTION dbo.spGetNumberRegionsTextLst() RETURNS TABLE (region_text text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT region_text FROM dbo.plate_numbers WHERE region_text IS NOT NULL ORDER BY region_text $$;
CREATE OR REPLACE FUNCTION dbo.spGetPlateColorsLst() RETURNS TABLE (color_id uuid, basic integer, extra integer)
    LANGUAGE sql STABLE AS $$ SELECT color_id, basic, extra FROM dbo.plate_colors $$;
CREATE OR REPLACE FUNCTION dbo.spCamerasLst() RETURNS TABLE (state integer, camera_id uuid, camera_name text, remove_date timestamp)
    LANGUAGE sql STABLE AS $$ SELECT state, camera_id, camera_name, remove_date FROM dbo.cameras ORDER BY camera_name $$;
CREATE OR REPLACE FUNCTION dbo.spGetBrandLst() RETURNS TABLE (brand text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT vehicle_brand FROM dbo.plate_numbers WHERE vehicle_brand IS NOT NULL ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION dbo.spGetModelLst() RETURNS TABLE (model text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT vehicle_model FROM dbo.plate_numbers WHERE vehicle_model IS NOT NULL ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION dbo.spGetTypeLst() RETURNS TABLE (vtype text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT vehicle_type FROM dbo.plate_numbers WHERE vehicle_type IS NOT NULL ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION dbo.spGetVehicleColorsLst() RETURNS TABLE (color text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT vehicle_color FROM dbo.plate_numbers WHERE vehicle_color IS NOT NULL ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION dbo.spGetCategoryLst() RETURNS TABLE (number_type text)
    LANGUAGE sql STABLE AS $$ SELECT DISTINCT number_type FROM dbo.plate_numbers WHERE number_type IS NOT NULL ORDER BY 1 $$;

INSERT INTO dbo.detectors (detector_id, detector_external_id, name, address, settings) VALUES
    ('11111111-0000-0000-0000-000000000001', '1', 'Gate 1', 'North gate', '<settings/>'),
    ('11111111-0000-0000-0000-000000000002', '2', 'Gate 2', 'South gate', '<settings/>')
ON CONFLICT DO NOTHING;
INSERT INTO dbo.detectors (detector_id, detector_external_id, name, state, remove_date) VALUES
    ('11111111-0000-0000-0000-000000000003', '3', 'Old gate', 2, '2026-01-01 00:00:00')
ON CONFLICT DO NOTHING;
INSERT INTO dbo.cameras (camera_id, camera_name, camera_external_id, camera_ip, detector_id) VALUES
    ('22222222-0000-0000-0000-000000000001', 'Camera 1', '1', '127.0.0.1', '11111111-0000-0000-0000-000000000001'),
    ('22222222-0000-0000-0000-000000000002', 'Camera 2', '2', '127.0.0.1', '11111111-0000-0000-0000-000000000002')
ON CONFLICT DO NOTHING;
INSERT INTO dbo.countries (id, alpha_3_code) VALUES (643, 'RUS'), (112, 'BLR') ON CONFLICT DO NOTHING;
INSERT INTO dbo.plate_colors (color_id, basic, extra) VALUES
    ('33333333-0000-0000-0000-000000000001', 16777215, 0),
    ('33333333-0000-0000-0000-000000000002', 16776960, 0)
ON CONFLICT DO NOTHING;
INSERT INTO dbo.ext_dbs (db_id, db_name) VALUES ('44444444-0000-0000-0000-000000000001', 'Wanted') ON CONFLICT DO NOTHING;
INSERT INTO dbo.users (user_id, user_name) VALUES
    ('55555555-0000-0000-0000-000000000001', 'operator'),
    ('55555555-0000-0000-0000-000000000002', 'supervisor')
ON CONFLICT DO NOTHING;
INSERT INTO dbo.frames (frame_id, time, frame, preview_frame) VALUES
    ('66666666-0000-0000-0000-000000000001', '2026-12-01 08:00:00', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082a5960a0014006e0032005f014131323342433737000000004761746520310000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000002', '2026-12-02 09:00:00', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000003', '2026-12-01 08:00:20', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000004', '2026-12-01 08:00:40', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000005', '2026-12-02 09:00:10', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000006', '2026-12-03 12:00:00', decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex')),
    ('66666666-0000-0000-0000-000000000007', '2026-12-03 12:30:00', NULL, NULL)
ON CONFLICT DO NOTHING;
INSERT INTO dbo.plate_numbers (id, frame_id, detector_id, camera_id, text, region, region_text, number_type, country_id, color_id,
    speed, plate_direction, plate_image, validity, vehicle_type, vehicle_color, vehicle_brand, vehicle_model, plate_left, plate_top, plate_right, plate_bottom, comment) VALUES
    ('77777777-0000-0000-0000-000000000001', '66666666-0000-0000-0000-000000000001', '11111111-0000-0000-0000-000000000001', '22222222-0000-0000-0000-000000000001',
     'A123BC77', '77', NULL, '1', 643, '33333333-0000-0000-0000-000000000001', 95, 1, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 95, 'car', 'white', 'Lada', 'Vesta', 10, 20, 110, 50, 'seen twice'),
    ('77777777-0000-0000-0000-000000000002', '66666666-0000-0000-0000-000000000002', '11111111-0000-0000-0000-000000000002', '22222222-0000-0000-0000-000000000002',
     'A123BC77', '77', NULL, '1', 643, '33333333-0000-0000-0000-000000000001', 55, 2, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 90, 'car', 'white', 'Lada', 'Vesta', 10, 20, 110, 50, NULL),
    ('77777777-0000-0000-0000-000000000003', '66666666-0000-0000-0000-000000000003', '11111111-0000-0000-0000-000000000001', '22222222-0000-0000-0000-000000000001',
     'B456OP99', '99', NULL, '1', 643, '33333333-0000-0000-0000-000000000001', 60, 1, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 88, 'truck', 'red', 'Kamaz', '5490', 10, 20, 110, 50, NULL),
    ('77777777-0000-0000-0000-000000000004', '66666666-0000-0000-0000-000000000004', '11111111-0000-0000-0000-000000000001', '22222222-0000-0000-0000-000000000001',
     'K777KK77', '77', NULL, '1', 643, '33333333-0000-0000-0000-000000000002', 40, 1, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 92, 'car', 'black', 'Kia', 'Rio', 10, 20, 110, 50, NULL),
    ('77777777-0000-0000-0000-000000000005', '66666666-0000-0000-0000-000000000005', '11111111-0000-0000-0000-000000000002', '22222222-0000-0000-0000-000000000002',
     'M777MM50', '50', NULL, '1', 643, '33333333-0000-0000-0000-000000000001', 70, 2, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 91, 'car', 'blue', 'Kia', 'Rio', 10, 20, 110, 50, NULL),
    ('77777777-0000-0000-0000-000000000006', '66666666-0000-0000-0000-000000000006', '11111111-0000-0000-0000-000000000002', '22222222-0000-0000-0000-000000000002',
     'AB 1234', NULL, '7', '2', 112, '33333333-0000-0000-0000-000000000002', 50, 1, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 85, 'car', 'white', 'Geely', 'Coolray', 10, 20, 110, 50, NULL),
    ('77777777-0000-0000-0000-000000000007', '66666666-0000-0000-0000-000000000007', '11111111-0000-0000-0000-000000000002', '22222222-0000-0000-0000-000000000002',
     'E001EE78', '78', NULL, '1', 643, '33333333-0000-0000-0000-000000000001', 45, 1, NULL, 80, 'bus', 'yellow', 'Paz', '3205', 10, 20, 110, 50, NULL)
ON CONFLICT DO NOTHING;
INSERT INTO dbo.detection_events (id, plate_id, event_type_id, valid_speed, speed_over, is_processed, processing_time, processing_period, operator_id, comment) VALUES
    ('88888888-0000-0000-0000-000000000001', '77777777-0000-0000-0000-000000000001', 1, 60, 35, 1, '2026-12-01 08:01:00', 60, '55555555-0000-0000-0000-000000000001', 'stopped'),
    ('88888888-0000-0000-0000-000000000002', '77777777-0000-0000-0000-000000000005', 4, 60, 0, 0, NULL, NULL, NULL, NULL)
ON CONFLICT DO NOTHING;
INSERT INTO dbo.detection_events (id, plate_id, event_type_id, is_processed, db_id, marked_operator_id, comment) VALUES
    ('88888888-0000-0000-0000-000000000003', '77777777-0000-0000-0000-000000000002', 2, 0, '44444444-0000-0000-0000-000000000001', '55555555-0000-0000-0000-000000000002', 'wanted')
ON CONFLICT DO NOTHING;
INSERT INTO dbo.frames (frame_id, time, frame, preview_frame)
    SELECT ('66666666-0000-0000-0001-' || lpad(i::text, 12, '0'))::uuid, '2026-11-01 10:00:00'::timestamp + i * interval '1 minute',
           decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex') FROM generate_series(1, 24) i
ON CONFLICT DO NOTHING;
INSERT INTO dbo.plate_numbers (id, frame_id, detector_id, camera_id, text, region, number_type, country_id, color_id, speed, plate_direction, plate_image, validity)
    SELECT ('77777777-0000-0000-0001-' || lpad(i::text, 12, '0'))::uuid, ('66666666-0000-0000-0001-' || lpad(i::text, 12, '0'))::uuid,
           '11111111-0000-0000-0000-000000000002', '22222222-0000-0000-0000-000000000002', 'T' || lpad(i::text, 4, '0') || 'TT', '99', '1', 643,
           '33333333-0000-0000-0000-000000000001', 50 + i, 1, decode('89504e470d0a1a0a0000000d49484452000000040000000308020000003b9639910000001049444154789c63d0085800470c383900fa770d21607e12fb0000000049454e44ae426082', 'hex'), 90 FROM generate_series(1, 24) i
ON CONFLICT DO NOTHING;
